/*
 * Pulses an Image's alpha between min and max every frame, keeping its RGB. It uses unscaled time,
 * so it keeps moving when Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class OscImageAlpha : MonoBehaviour
{
    public float min;
    public float freq = 1.5f;
    public float max = 0.5f;
    	
	private Image img;
    private Color color;

	// Use this for initialization
	void Awake()
	{
		img = this.gameObject.GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update()
	{
        color = img.color;
        // |sin(π·freq·t)| repeats every 1/freq seconds: freq 1.5 gives one pulse per 0.67 s.
        float alpha = min + (max - min)*Mathf.Abs(Mathf.Sin(freq * Time.unscaledTime * Mathf.PI));
        img.color = new Color(color.r, color.g, color.b, alpha);
	}
}
