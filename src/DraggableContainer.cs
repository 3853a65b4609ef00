/*
 * Base for containers that receive Draggables through a sibling DropArea, whose delegate it
 * becomes in Awake. It caps contents at MaxCount and snaps each dropped item to dragParent;
 * subclasses override these hooks and call the base versions.
 */
using System.Collections.Generic;
using UnityEngine;

using Lanretor.Touch;

[RequireComponent(typeof(DropArea))]
public class DraggableContainer : MonoBehaviour, IDropDelegate
{
    [SerializeField]
    DropArea dropArea;

    [SerializeField]
    Transform dragParent;

    public int MaxCount;
    public List<Draggable> items;

    public virtual void Awake()
    {
        dropArea.dropDelegate = this;
    }

    public virtual bool AllowsDrops()
    {
        return items.Count < MaxCount;
    }

    public virtual bool ShouldAllowDrop(Draggable draggable) {
        return items.Count < MaxCount;
    }

    public virtual void DidDrop(Draggable draggable)
    {
        items.Add(draggable);
        draggable.transform.SetParent(dragParent);
        draggable.transform.localPosition = Vector3.zero;
        draggable.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// DidRemove must run when an item leaves, or items.Count stays high and blocks later drops.
    /// </summary>
    public virtual void DidRemove(Draggable draggable)
    {
        items.Remove(draggable);
    }

    public virtual void OnDropAreaSelect() {}
    public virtual void OnDropAreaDeselect() {}


}
