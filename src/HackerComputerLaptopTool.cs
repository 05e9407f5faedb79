/*
 * A static list of HackableHintedObject instances shared by the whole program; the class has no
 * other members.
 */
using System.Collections.Generic;
using UnityEngine;

public class HackerComputerLaptopTool : MonoBehaviour
{
    public static List<HackableHintedObject> hackables = new List<HackableHintedObject>();
}
