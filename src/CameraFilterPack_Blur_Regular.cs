/*
 * Applies a full-screen blur to each rendered camera frame through a material built from a shader,
 * and passes the image through unchanged when the shader is missing. The static ChangeLevel and
 * ChangeDistance act as the live controls. Start seeds them from this component's fields, and in
 * play mode Update copies them back every frame, so code that sets the statics drives the blur,
 * while inspector edits only take effect outside play mode.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Camera Filter Pack/Blur/Regular")]

public class CameraFilterPack_Blur_Regular : MonoBehaviour
{
	#region Variables
    public Shader SCShader;
    private float TimeX = 1.0f;

    [Range(1, 16)]
    public int Level = 4;

    public Vector2 Distance = new Vector2(30, 0);
    private Vector4 ScreenResolution;
    private Material SCMaterial;

    public static int ChangeLevel;
    public static Vector2 ChangeDistance;
	#endregion
	#region Properties
	Material material
	{
		get
		{
			// The material is created on first use and rebuilt after OnDisable destroys it;
			// HideAndDontSave keeps it out of the scene and out of saved data.
			if(SCMaterial == null)
			{
				SCMaterial = new Material(SCShader);
				SCMaterial.hideFlags = HideFlags.HideAndDontSave;	
			}
			return SCMaterial;
		}
	}
	#endregion

    #region Main
    // Use this for initialization
    void Start ()
    {
        ChangeLevel = Level;
        ChangeDistance = Distance;
        // Replaces any shader assigned in the inspector with the one looked up by this name.
        SCShader = Shader.Find("CameraFilterPack/Blur_Regular");

		if(!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}
    }

    // Called by the camera to apply the image effect
    void OnRenderImage (RenderTexture sourceTexture, RenderTexture destTexture)
    {
        if (SCShader != null)
        {
            TimeX += Time.deltaTime;
            // Keeps the time value sent to the shader small, restarting it from 0 once it passes
            // 100.
            if (TimeX > 100)
                TimeX = 0;
            material.SetFloat("_TimeX", TimeX);

            material.SetFloat("_Level", Level);
            material.SetVector("_Distance", Distance);

            material.SetVector("_ScreenResolution", new Vector4(sourceTexture.width, sourceTexture.height, 0.0f, 0.0f));
            Graphics.Blit(sourceTexture, destTexture, material);
        }
        else
        {
            Graphics.Blit(sourceTexture, destTexture);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.isPlaying)
        {
            Level = ChangeLevel;
            Distance = ChangeDistance;
        }
    }
    #endregion
    #region Functions

    #endregion
    void OnDisable()
    {
        if (SCMaterial)
            DestroyImmediate(SCMaterial);

    }

}
