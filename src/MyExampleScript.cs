/*
 * Holds an int array and a string as public inspector fields with defaults, and has no behaviour.
 */
using UnityEngine;

public class MyExampleScript : MonoBehaviour
{
    public int[] intArray = { 1, 2, 3, 4, 5 };
    public string myString = "myString";
}
