/*
 * Component that holds an array of help name strings set in the inspector.
 */
using UnityEngine;

public class HelpCfg :MonoBehaviour
{
    public string[] helpNames;
}
