using UnityEngine;
using UnityEngine.UI;

public class Billboard : MonoBehaviour
{	
	private RawImage image1;
	private RawImage image2;

	public float showTime = 3.0f;
	public float changeTime = 1.5f;
	private float showTimer;
	private float changeTimer;
	private float factor;

	private int currentImage;
	
	private Color tempColor = new Color(1.0f,1.0f,1.0f,1.0f);
	private Color showColor = new Color(1.0f,1.0f,1.0f,1.0f);
	private Color hideColor = new Color(1.0f,1.0f,1.0f,0.0f);
		
	// Use this for initialization
	void Start ()
	{
		image1 = transform.Find("Panel1").GetComponent<RawImage>();
		image2 = transform.Find("Panel2").GetComponent<RawImage>();

		showTimer = showTime;
		changeTimer = 0;

		image1.color = showColor;
		image2.color = hideColor;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(showTimer > 0)
		{
			showTimer -= Time.deltaTime;
			
			//-----------------------if showing image
			if(currentImage == 0) //if image is 0
			{
				image1.color = showColor; //show 0
				image2.color = hideColor;	//hide 1
			}
			else //if image is 1
			{
				image1.color = hideColor; //hide 0
				image2.color = showColor; //show 1
			}

			if(showTimer <= 0)
			{
				showTimer = 0;
				changeTimer = changeTime;
				factor = 0;
			}
		}
		else if(changeTimer > 0)
		{
			changeTimer -= Time.deltaTime;
			factor = (changeTime-changeTimer)/changeTime;

			//--------------------------if changing image
			if(currentImage == 0) //if image is 0
			{
				tempColor.a = 1-factor;
				image1.color = tempColor; //from 255 to 0
				
				tempColor.a = factor;		
				image2.color = tempColor; //from 0 to 255
			}
			else //if image is 1
			{
				tempColor.a = factor;
				image1.color = tempColor; //from 0 to 255
				
				tempColor.a = 1-factor;		
				image2.color = tempColor; //from 255 to 0
			}			
		}
		else
		{
			//-------------before exiting, check if out of bounds
			changeTimer = 0;

			//-------------Image after change
			if(currentImage == 0) //if image is 0
			{
				tempColor.a = 0;
				image1.color = tempColor; //hide 0

				tempColor.a = 1;
				image2.color = tempColor; //show 1
				currentImage = 1;
			}
			else //if image is 1
			{
				tempColor.a = 1;
				image1.color = tempColor; //show 0

				tempColor.a = 0;
				image2.color = tempColor; //hide 1
				currentImage = 0;
			}	

			showTimer = showTime;
		}
	}
	
	
	
	
}
