/*
 * Empty abstract subclass of UI_Base that adds no members of its own.
 */
using UnityEngine;

public abstract class UI_Normal : UI_Base
{
}
