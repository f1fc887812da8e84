/*
 * Scrolls this object left at 5 units per second and wraps it from x −17.77 back to 17.77.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    void Update()
    {
        transform.position += new Vector3(-5 * Time.deltaTime, 0, 0);
      
        if(transform.position.x < -17.77)
        {
            transform.position = new Vector3(17.77f, 0f);
        }
    }
}
