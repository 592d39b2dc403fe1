/*
 * After the inherited delay, invokes the NGUI event delegates listed in Message.
 */
using UnityEngine;
using System.Collections.Generic;

public class DelayedMessage : DelayedAction {
    [HideInInspector]
    public List<EventDelegate> Message = new List<EventDelegate>();
    public override void Execute()
    {
        EventDelegate.Execute(Message);
    }

}
