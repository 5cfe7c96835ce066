using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{

    float timer;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Scaled time, so pausing via timeScale slows this count too.
        timer += Time.deltaTime;
        // Shows the raw float with no rounding.
        gameObject.GetComponent<Text>().text = timer.ToString();
    }
}
