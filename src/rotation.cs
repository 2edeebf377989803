/*
 * Spins its object about the Y axis at 40 degrees per second.
 */
using UnityEngine;

public class rotation : MonoBehaviour
{

    void Start()
    {
    }

    void Update()
    {
        this.gameObject.transform.Rotate(new Vector3(0, 40 * Time.deltaTime, 0));
    }
}
