/*
 * Colours and scales a vignette sprite to show the quark combo that QuarkComboTracker is building.
 * When the combo count changes, Update records a colour for the newest quark, and cancelCount
 * remembers the deepest step reached. Each frame the sprite then grows toward a per-count target
 * scale while blending colours, or shrinks and fades when the count falls back to 0.
 */
using UnityEngine;

public class VignetteScript : MonoBehaviour {

	public float r;
	public float g;
	public float b;
	public float a;
	
	Color myColor;
	Color myColor1;
	Color myColor2;
	Color myColor3;
	/// <summary>
	/// Quark colours at half alpha; BlackColor is fully transparent, so the sprite starts
	/// invisible.
	/// </summary>
	Color UColor = new Color(1,1,115/255f,.5f);
	Color DColor = new Color(128/255f,164/255f,1,.5f);
	Color TColor = new Color(157/255f,1,32/255f,.5f);
	Color BColor = new Color(1,72/255f,64/255f,.5f);
	Color ComboColor = new Color(173/255f,1,1,.5f);
	Color BlackColor = new Color(0,0,0,0);
	
	int lastCount;
	/// <summary>
	/// Highest combo step already recorded; it stops a colour being recaptured while the count is
	/// unchanged and tells the fade-out which step's scale and colour to fade from.
	/// </summary>
	int cancelCount;
	int combo0;
	int combo1;
	int combo2;
	
	float scale0;
	float scale1;
	float scale2;
	float scale3;
	
	float spriteScale;
	float lightFlux;
	
	float fluxAmount;
	
	QuarkComboTracker qct;
	tk2dSprite sprite;
	
	// Use this for initialization
	void Start () {
		sprite = gameObject.GetComponent<tk2dSprite>();
		sprite.color = BlackColor;
		qct = GameObject.Find("GUI").GetComponent<QuarkComboTracker>();
		scale0 = 0.3f;
		scale1 = 0.5f;
		scale2 = 0.7f;
		scale3 = 0.9f;
		lightFlux = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if(lastCount != qct.quarkComboCount){
			
			if(qct.quarkComboCount == 0){
			
			//The First Quark	
			}else if(qct.quarkComboCount == 1 && cancelCount != 1){
				
				if(qct.quarkCombo[0] == globals.UpQ){
					myColor1 = UColor;
				}
				
				if(qct.quarkCombo[0] == globals.DownQ){
					myColor1 = DColor;
				}
				
				if(qct.quarkCombo[0] == globals.TopQ){
					myColor1 = TColor;
				}
				
				if(qct.quarkCombo[0] == globals.BottomQ){
					myColor1 = BColor;
				}
				
				cancelCount = 1;
			
			
			
			//The Second Quark	
			}else if(qct.quarkComboCount == 2 && cancelCount != 2){
				
				if(qct.quarkCombo[1] == globals.UpQ){
					myColor2 = UColor;
				}
				
				if(qct.quarkCombo[1] == globals.DownQ){
					myColor2 = DColor;
				}
				
				if(qct.quarkCombo[1] == globals.TopQ){
					myColor2 = TColor;
				}
				
				if(qct.quarkCombo[1] == globals.BottomQ){
					myColor2 = BColor;
				}
				
				cancelCount = 2;
				
				
				
			}else if(qct.quarkComboCount == 3 && cancelCount != 3){
				
				// The third colour comes from the full combo name; names not listed use
				// ComboColor.
				if(qct.comboName.Equals("TTT") || qct.comboName.Equals("DTT") || qct.comboName.Equals("DDT")){
					myColor3 = TColor;
				}else if(qct.comboName.Equals("UUU") || qct.comboName.Equals("TTU") || qct.comboName.Equals("TUU")){
					myColor3 = UColor;
				}else{
					myColor3 = ComboColor;
				}
				
				cancelCount = 3;
			}
			lastCount = qct.quarkComboCount;
		}
		
		if(qct.quarkComboCount == 0){
			
			// Shrinks at twice the growth rate, and alpha follows how far the scale remains above
			// 0.3; e.g. cancelCount 2 at scale 0.6 gives (0.6-0.3)/(0.7-0.3) = 0.75, so alpha is
			// 0.375.
			if(spriteScale > scale0){
				spriteScale -= Time.deltaTime*2;
				float maxScale = scale3;
				Color maxColor = myColor3;
				
				if(cancelCount == 1){
					maxScale = scale1;
					maxColor = myColor1;
				}else if(cancelCount == 2){
					maxScale = scale2;
					maxColor = myColor2;
				}
				
				float percent = (spriteScale-scale0)/(maxScale-scale0);
				
				myColor = maxColor;
				myColor.a *= percent;
				
			}else{
				cancelCount = 0;
			}
			
		}else if(qct.quarkComboCount == 1){
			
			// Grows by one unit per second and fades the first colour in as the scale goes from
			// 0.3 to 0.5.
			if(spriteScale < scale1){
				spriteScale += Time.deltaTime;
				
				float percent = (spriteScale-scale0)/(scale1-scale0);
				
				myColor = myColor1;
				myColor.a *= percent;
				
			}else{
				myColor = myColor1;
			}
			
			
			
		}else if(qct.quarkComboCount == 2){
			
			if(spriteScale < scale2){
				spriteScale += Time.deltaTime;
				
				// Blends from the first to the second colour while growing from 0.5 to 0.7.
				if(!myColor1.Equals(myColor2)){
					
					float percent = (spriteScale-scale1)/(scale2-scale1);
				    
					myColor = new Color((myColor2.r-myColor1.r)*percent+myColor1.r,(myColor2.g-myColor1.g)*percent+myColor1.g,(myColor2.b-myColor1.b)*percent+myColor1.b,.5f);
						
				}
				fluxAmount = 0;
			}else{
				
				if(!myColor1.Equals(myColor2)){
					
					// fluxAmount advances 720 per second: its value mod 720 swaps which colour
					// leads every half second, and within each 360 span the leading colour is held
					// for 180 and then blended toward the other.
					fluxAmount += Time.deltaTime*720; 
					
					lightFlux = Mathf.Sin(fluxAmount)*.1f+1;
					
					float realFlux = (int)fluxAmount%720;
					
					Color topColor = myColor1;
					Color bottomColor = myColor2;
					
					if(realFlux < 360){
						 topColor = myColor2;
						 bottomColor = myColor1;
					}
					realFlux = (int)fluxAmount%360;
					
					if(realFlux < 180){
						myColor = topColor;
					}else{
						float percent = (realFlux-180)/180;
						myColor = new Color((bottomColor.r-topColor.r)*percent+topColor.r,(bottomColor.g-topColor.g)*percent+topColor.g,(bottomColor.b-topColor.b)*percent+topColor.b,.5f);
					}
						
				}else{
					myColor = myColor2;
				}
			}
			
			
		}else if(qct.quarkComboCount == 3){
			// BBU and BUU end transparent unless the matching globals flag is set.
			if(qct.comboName.Equals("BBU") || qct.comboName.Equals("BUU")){
				if(!globals.makeBBU && !globals.makeBUU){
					myColor3 = Color.clear;	
				}
			}
			
			if(spriteScale < scale3){
				spriteScale += Time.deltaTime;
				
				// Blends from the second to the third colour while growing from 0.7 to 0.9.
				float percent = (spriteScale-scale2)/(scale3-scale2);
				
				myColor = new Color((myColor3.r-myColor2.r)*percent+myColor2.r,(myColor3.g-myColor2.g)*percent+myColor2.g,(myColor3.b-myColor2.b)*percent+myColor2.b,.5f);
					
			}else{
				myColor = myColor3;
			}
			
		}
		
		sprite.color = myColor;
		sprite.scale = new Vector3(spriteScale, spriteScale, 1);
	}
}
