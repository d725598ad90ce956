/*
 * Defines the base type for boss AI states: subclasses implement Update and may override the hooks
 * for entering and leaving a state.
 */
using UnityEngine;

abstract class BossAINode
{
    public abstract void Update();
    public virtual void EnterNode() { }

    public virtual void LeaveNode() { }
}
