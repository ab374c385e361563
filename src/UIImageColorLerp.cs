/*
 * Fades the attached Image from Color1 to Color2 over `time` seconds of unscaled time. At the end
 * it either swaps the two colors and runs again (PingPong) or removes this component. Start and
 * OnEnable both reset the working colors and elapsed time, so re-enabling restarts the fade from
 * Color1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageColorLerp : MonoBehaviour {
    public float time = 1f;
    public Color Color1 = Color.white;
    public Color Color2 = Color.white;
    public bool PingPong, NotLerp;

    Image img;
    Color c1, c2;
    float t = 0;


    public void Start() {

        img = GetComponent<Image>();
        c1 = Color1;
        c2 = Color2;
        t = 0;
    }

    public void OnEnable() {
        Start();
    }

    // Update is called once per frame
    void Update() {
        // Frames more than a second apart are skipped, so a stall or resume does not jump the fade
        // forward.
        if (!img || Time.unscaledDeltaTime > 1) return;
        t += Time.unscaledDeltaTime;
        // With NotLerp there is no blend: the color snaps to c2 once the time has elapsed.
        if(!NotLerp)
            img.color = Color.Lerp(c1, c2, t / time);
        if (t >= time) {
            img.color = c2;
            if (PingPong) {
                // Swapping makes the reached color the new start, so the next pass runs in
                // reverse.
                c2 = c1;
                c1 = img.color;
                t = 0;
            }
            else
                Destroy(this);
        }
    }
}
