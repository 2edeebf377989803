using UnityEngine;

/// <summary>
/// The level's parking spot. isComplete is static, so gameManager reads it without a reference; it
/// tells whether the car stands in the spot now.
/// </summary>
public class Parking : MonoBehaviour
{
    public static bool isComplete;

    void OnEnable()
    {
        isComplete = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Car")
        {
            isComplete = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Car")
        {
            isComplete = false;
        }
    }
}
