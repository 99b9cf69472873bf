/*
 * Fades the material's alpha by speedChangeAlpha per second and deactivates the object offTime
 * seconds after each enable. Each enable restores the saved starting color, so the object can be
 * reused.
 */
using UnityEngine;

public class WheelMarkControl : MonoBehaviour {

	public float startDelay;
	
	public float offTime = 1.5f;
	
	public float speedChangeAlpha = -0.75f;
	
	private Renderer rend;
	
	private Color firstColor;
	
	private Color ChangeColor;
	
	void Awake () 
	{
		rend = this.gameObject.GetComponent<Renderer>();
		
		firstColor = rend.material.color;
		ChangeColor = firstColor;
	}
	
	void Update () 
	{
		// The += also writes back into ChangeColor; from alpha 1 at -0.75 per second, alpha
		// reaches 0 after about 1.33 seconds.
		rend.material.color = new Color(ChangeColor.r, ChangeColor.g, ChangeColor.b, ChangeColor.a += Time.deltaTime*speedChangeAlpha);
	}
	
	void OnEnable()
	{
		// Awake runs before the first OnEnable, so firstColor is already set here.
		ChangeColor = firstColor;
		
		Invoke("ActiveOff", offTime);
	}
	
	void ActiveOff()
	{
		this.gameObject.SetActive(false);
	}
	
}
