using UnityEngine;

public class AspectRatioLetterBoxes : MonoBehaviour {

    float native_width = 2560;
	float native_height = 1600;
    float letterbox_height;
    float letterbox_width;
    float letterbox_offset;
    bool height_is_main;
    public Texture2D letterBoxTexture;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnGUI()
	{

		// Native layout is 2560x1600, so ideal_ratio is 0.625; a taller screen such as 1080x1920
		// gives 1.78 and bars go top and bottom.
		float ideal_ratio = native_height/native_width;
		float screen_ratio = (float)Screen.height/(float)Screen.width;

		//main determines if x or y will scale native resolution up unchanged
		float y_ratio = (float)Screen.width/native_width;
		float x_ratio = (float)Screen.height/native_height;

        //test if height is main then swap ratio
        if (screen_ratio > ideal_ratio)
        {
            height_is_main = true;
            x_ratio = y_ratio;
        }
        else
        {
            height_is_main = false;
            y_ratio = x_ratio;
        }

        float scaled_to_screen_height = native_height * y_ratio;
        float scaled_to_screen_width = native_width * y_ratio;

        // Ceil rounds each bar up to whole pixels; a 1080x1920 screen scaled by 0.42 leaves
        // (1920-675)/2 = 623 px per bar.
        letterbox_height = Mathf.Ceil((Screen.height - scaled_to_screen_height) / 2);
        letterbox_width = Mathf.Ceil((Screen.width - scaled_to_screen_width) / 2);
		
		// This scale is overwritten at once by the identity matrix below, so GUI is drawn in raw
		// screen pixels.
		GUI.matrix = Matrix4x4.TRS( new Vector3(0,0,0), Quaternion.identity,
		                           new Vector3 (x_ratio, y_ratio, 1) );
		//strech native resolution over screen unchanged. this ensures a uniform 2D scale
		
		GUI.matrix = Matrix4x4.TRS( new Vector3(0,0,0), Quaternion.identity,
		                           new Vector3 (1f, 1f, 1f) );
        
        if (height_is_main)
        {
		    // letterbox_offset is never assigned, so both bars sit flush against the screen edges.
		    GUI.DrawTexture( new Rect(0, -letterbox_offset, Screen.width, letterbox_height), letterBoxTexture);
		    GUI.DrawTexture( new Rect(0,Screen.height - letterbox_height + letterbox_offset, Screen.width, letterbox_height 	), letterBoxTexture);
        }
        else
        {
            GUI.DrawTexture(new Rect(-letterbox_offset, 0, letterbox_width, Screen.height), letterBoxTexture);
            GUI.DrawTexture(new Rect(Screen.width - letterbox_width + letterbox_offset, 0, letterbox_width, Screen.height), letterBoxTexture);
        }

	}			

}
