/*
 * An empty ScriptableObject base that several data lists derive from, adding no members.
 */
using UnityEngine;

public class JSONScriptableObject : ScriptableObject
{
}
