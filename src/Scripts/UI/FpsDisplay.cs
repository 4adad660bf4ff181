/*
 * Every interval seconds, writes a smoothed frame time in milliseconds and its frame rate to this
 * object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class FpsDisplay : MonoBehaviour {

    private Text text;

    public float interval;

    private float timer;

    private float deltaTime;

    private void Awake()
    {
        text = GetComponent<Text>();
    }

    private void Update()
    {
        // Each frame moves the average a tenth of the way toward the new frame time.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

        timer += Time.deltaTime;

        if (timer >= interval)
        {
            float ms = deltaTime * 1000.0f;
            float fps = 1.0f / deltaTime;
            text.text = string.Format("{0:0.0} ms ({1:0.} fps)", ms, fps);

            timer = 0;
        }
    }
}
