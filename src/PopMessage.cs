/*
 * Declares a component that derives from Singleton<PopMessage> and adds no members.
 */
using UnityEngine;

public class PopMessage : Singleton<PopMessage> {

}
