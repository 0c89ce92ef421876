/*
 * Enums that select which axes a joystick reads and how it is placed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public enum AxisOptions { Both, Horizontal, Vertical }
public enum JoystickType { Fixed, Floating, Dynamic }
