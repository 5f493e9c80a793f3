/*
 * Draws lightning-style arcs from a point 64 units above the parent to target, one arc per letter
 * of comboName, each tinted by its quark letter (B, U, T, D). A caller sets createArc; Update
 * builds the arcs, then keepArc jitters their start depth and widths each frame until destroyArc
 * tears them down, using comboArr's length to know how many slots to clear.
 */
using UnityEngine;

public class ComboEffect : MonoBehaviour
{
	private Vector3 	scat;
	
	public GameObject[]	arcs = new GameObject[3];
	private float 		widthBottom;
	private float 		widthTop;
	
	public Vector3	  	target;
	
	public bool			createArc;
	public bool			keepArc;
	public bool			destroyArc;
	public string		comboName;
	public char[]		comboArr;
	
	private Color[] quarkColors = {new Color(1, 0.5647059f, 0.5019608f, 0.7f),
								  new Color(0.7529412f, 0.8784314f, 1, 0.7f),
								 new Color(0.7529412f, 1, 0.2509804f, 0.7f),
								 new Color(1, 1, 0.4509804f, 0.7f)};

	public Material[]	effect = new Material[9];
	
	// Use this for initialization 
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Resets the end depth to 50 every frame, whatever the caller wrote into target.z.
		target.z = 50;
		scat = transform.parent.transform.position;
		scat.y += 64;
		
		if(createArc)
		{
			// Setting createArc while arcs exist takes two frames. This frame only raises
			// destroyArc, so the old arcs are removed below. createArc stays set, so next frame
			// builds the new ones.
			if(keepArc)
			{
				destroyArc = true;
				keepArc = false;
			}
			else
			{  
				scat.z = 50;
				comboArr = comboName.ToCharArray(0,comboName.Length);
				
				//Arcs are created in regards to the amount of text passed in
				for(int i = 0; i < comboArr.Length; i++)
				{ 
					arcs[i] = (GameObject)Instantiate(Resources.Load("ArcEffect"), transform.position, Quaternion.identity);
					// The integer overload of Random.Range excludes its upper bound, so this picks
					// one of effect[0] to effect[7].
					arcs[i].GetComponent<LineRenderer>().material = effect[Random.Range(0,8)];
					
					if(comboArr[i] == 'B')
					{
						arcs[i].GetComponent<LineRenderer>().material.color = quarkColors[globals.BottomQ];
					}
					else if(comboArr[i] == 'U')
					{
						arcs[i].GetComponent<LineRenderer>().material.color = quarkColors[globals.UpQ];
					}
					else if(comboArr[i] == 'T')
					{
						arcs[i].GetComponent<LineRenderer>().material.color = quarkColors[globals.TopQ];
					}
					else if(comboArr[i] == 'D')
					{
						arcs[i].GetComponent<LineRenderer>().material.color = quarkColors[globals.DownQ];
					}
										
					// A line is set to two points, from scat to target.
					arcs[i].GetComponent<LineRenderer>().SetVertexCount(2);
					arcs[i].GetComponent<LineRenderer>().SetPosition(0, scat);
					arcs[i].GetComponent<LineRenderer>().SetPosition(1, target);
					arcs[i].GetComponent<LineRenderer>().SetWidth(widthBottom, widthTop);
				}
				
				createArc = false;
				keepArc = true;
			}
		}
		
		
		//This sets the line renderer points to random values in a range to simulate jagged edges
		if(keepArc)
		{
			foreach(GameObject a in arcs)
			{
				// With integer bounds, the depth ranges from 50 to 59 and each width from 30 to
				// 60. This reshuffle each frame gives the jagged look.
				scat.z = Random.Range(50,60);
				widthBottom = Random.Range(30, 61);
				widthTop = Random.Range(30, 61);
				a.GetComponent<LineRenderer>().SetPosition(0, scat);
				a.GetComponent<LineRenderer>().SetWidth(widthBottom, widthTop);
			}
			if(destroyArc)
			{
				keepArc = false;
			}
		}
		
		//This removes the arc when no longer in use
		if(destroyArc)
		{
			if(comboArr != null)
			{
				for(int j = 0; j < comboArr.Length; j++)
				{
					Destroy(arcs[j]);
					arcs[j] = null;
				}
			}
			
			destroyArc = false;
		}
	}
}
