/*
 * Makes red and blue flare renderers pulse by driving the alpha of their _TintColor with sine
 * waves of the time since the level loaded.
 */
using UnityEngine;

public class PoliceLightsFlaresAnim : MonoBehaviour {

		public Renderer policeRed;
		public Renderer policeBlue;

		[Range(0f, 1f)]
		public float redAlpha=0.5f;
		[Range(0f, 1f)]
		public float blueAlpha=0.5f;



		void Start () {
		
		}
	
		// Update is called once per frame
		void Update () {

				// Both waves run at 7 rad/s. The extra PI puts blue in antiphase, so when red
				// alpha is 1, blue alpha is -1.
				redAlpha=Mathf.Sin(2*Mathf.PI+7.0f*Time.timeSinceLevelLoad);
				blueAlpha=Mathf.Sin(Mathf.PI+7.0f*Time.timeSinceLevelLoad);

				policeRed.material.SetColor("_TintColor",new Color(1,0,0,redAlpha));

				policeBlue.material.SetColor("_TintColor",new Color(0,0,1,blueAlpha));
		}
}
