/*
 * Declares an empty UIKit class with no members.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class UIKit
{
   
}
