/*
 * Holds dropped cups in a fixed set of slot transforms, with isOccupied kept parallel to
 * freePositions by index. A drop parents the cup to the first free slot, and removal frees the
 * slot whose transform is the cup's parent, so cups must stay parented to their slot while here.
 * ClearTable destroys the cups one by one and frees their slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lanretor.Touch;

public class WorkArea : MonoBehaviour, IDropDelegate {

    [SerializeField]
    private DropArea dropArea;
    [SerializeField]
    private List<Transform> freePositions;
    private List<bool> isOccupied;

    void Awake()
    {
        dropArea.dropDelegate = this;
        // One flag per slot, all free at start; the two lists must keep the same length.
        isOccupied = new List<bool>();
        for(int i=0;i<freePositions.Count;i++)
        {
            isOccupied.Add(false);
        }
    }


    #region IDropDelegate implementation

    public bool ShouldAllowDrop(Lanretor.Touch.Draggable draggable)
    {
        Cup cup = draggable.GetComponent<Cup>();
        // Only a Cup that has fill data is accepted, and only while some slot is free.
        if(cup.FillData == null)
        {
            return false;
        }
        foreach(bool free in isOccupied)
        {
            if (!free)
                return true;
        }
        return false;
    }

    public void DidDrop(Lanretor.Touch.Draggable draggable)
    {
        // take next free place
        int index = GetNextAvailableIndex();

        // If no slot is free the draggable keeps its current parent and position.
        if (index != -1)
        {
            Transform freePlace = freePositions[index];
            isOccupied[index] = true;

            draggable.transform.SetParent(freePlace);
            draggable.transform.localPosition = Vector3.zero;
        }
        
    }

    public void DidRemove(Lanretor.Touch.Draggable draggable)
    {
        // The cup's parent must still be one of the slot transforms for the lookup to find its
        // index.
        int index = freePositions.IndexOf(draggable.transform.parent);
        isOccupied[index] = false;
    }

    void IDropDelegate.OnDropAreaSelect()
    {
    }

    void IDropDelegate.OnDropAreaDeselect()
    {
    }

    #endregion

    public int GetNextAvailableIndex()
    {
        for (int i = 0; i < isOccupied.Count; i++)
        {
            if (!isOccupied[i])
            {
                return i;
            }
        }

        return -1;
    }

    public Coroutine ClearTable()
    {
        // Returning the Coroutine lets a caller yield on it to wait until the table is empty.
        return StartCoroutine(PopRoutine());
    }
    /// <summary>
    /// Destroys cups one at a time, one second apart, freeing each cup's slot, and ends at once on
    /// an empty table.
    /// </summary>
    private IEnumerator PopRoutine()
    {
        Cup[] cups = GetComponentsInChildren<Cup>();
        if(cups.Length > 0)
        {
            foreach(Cup cup in cups)
            {
                isOccupied[freePositions.IndexOf(cup.transform.parent)] = false;
                Destroy(cup.gameObject);
                yield return new WaitForSeconds(1f);
            }
        }
    }

}
