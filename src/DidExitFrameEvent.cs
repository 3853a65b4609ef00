/*
 * Empty GameEvent marker; listeners identify it by type alone, without data.
 */
using UnityEngine;

public class DidExitFrameEvent : GameEvent {}
