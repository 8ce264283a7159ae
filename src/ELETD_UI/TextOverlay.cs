/*
 * Holds a floating text message and its world position, and raises the static onTextOverlayE event
 * from each constructor, so subscribers receive every new instance once its fields are set.
 */
using UnityEngine;

namespace ELETD_UI{
	public class TextOverlay{
			public Vector3 pos;
			public string msg;
			public Color color;
			public bool useColor;
			
			public TextOverlay(Vector3 p, string m){
				float offset=0.25f;
				// Each axis gets its own jitter in [-0.25, 0.25], so messages at one point appear
				// at slightly different spots.
				Vector3 pOffset=new Vector3(Random.Range(-offset, offset), Random.Range(-offset, offset), Random.Range(-offset, offset));
				pos=p+pOffset;
				msg=m;
				
				if(onTextOverlayE!=null) onTextOverlayE(this);
			}
			
			public TextOverlay(Vector3 p, string m, Color col){
				float offset=0.25f;
				Vector3 pOffset=new Vector3(Random.Range(-offset, offset), Random.Range(-offset, offset), Random.Range(-offset, offset));
				pos=p+pOffset;
				msg=m;
				
				color=col;
				useColor=true;
				
				if(onTextOverlayE!=null) onTextOverlayE(this);
			}
			
			public delegate void TextOverlayHandler (TextOverlay textO);
			public static event TextOverlayHandler onTextOverlayE;
		}
}
