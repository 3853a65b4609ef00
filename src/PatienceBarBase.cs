/*
 * Base patience bar that only stores the level; SetProgress here does nothing until overridden.
 */
using UnityEngine;

public class PatienceBarBase : MonoBehaviour
{
    protected int _patienceLevel;

    public int PatienceLevel{ get{ return _patienceLevel; } }

    public virtual void ChangeLevel(int level){
        _patienceLevel = level;
    }

    public virtual void SetProgress(float percentage){

    }
}
