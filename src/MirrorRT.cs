/*
 * Renders a camera into a 512x512 render texture that a material displays, and switches that
 * camera and an optional model on or off from the stored "fxEnabled" preference or from the static
 * RefreshFX broadcast. The texture is built lazily on the first enable or refresh and freed on
 * destroy.
 */
using System;
using UnityEngine;

public class MirrorRT : MonoBehaviour
{
    /// <summary>
    /// Invoking this reaches every enabled instance; 1 turns effects on, any other value turns them
    /// off.
    /// </summary>
    public static Action<int> RefreshFX;

    public RenderTexture rt;
    public Camera mirrorCam;
    public Material mirrorMat;
    public bool initialized;
    public GameObject model;

    bool revertFogState;

    void Awake()
    {
        GetComponent<FlareLayer>().enabled = false;
        UpdatePrefs();
    }

    void UpdatePrefs()
    {
        int fx = 1;

        // Writes the default of 1 only when no value is stored, so a saved 0 is kept.
        if (!PlayerPrefs.HasKey("fxEnabled"))
        {
            PlayerPrefs.SetInt("fxEnabled", fx);
        }
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so disabled instances ignore broadcasts.
        RefreshFX += Refresh;
        if (!initialized)
        {
            Initialize();
        }

        bool fxEnabled = PlayerPrefs.GetInt("fxEnabled") == 1;
        mirrorCam.GetComponent<Camera>().enabled = fxEnabled;
       
        if (model != null)
        {
           model.SetActive(fxEnabled);
        }

        if (fxEnabled)
        {
            Refresh(1);
        }
        else
        {
            Refresh(0);
        }
    }

    void OnDisable()
    {
        RefreshFX -= Refresh;
    }

    void Refresh(int i)
    {
        if (!initialized)
        {
            Initialize();
        }

        bool fxEnabled = i == 1;
        mirrorCam.GetComponent<Camera>().enabled = fxEnabled;

        if (model != null)
        {
            model.SetActive(fxEnabled);
        }
    }

    void OnPreRender()
    {
        // Fog is tightened to 0–30 only while this camera renders.
        RenderSettings.fogStartDistance = 0.0f;
        RenderSettings.fogEndDistance = 30.0f;
    }

    void OnPostRender()
    {
        // Afterwards fog is set to fixed values, not to the values it had before.
        RenderSettings.fogStartDistance = 150.0f;
        RenderSettings.fogEndDistance = 220;
    }

    private void CreateRenderTexture()
    {
        int texSize = 512;
        int depth = 16;
        RenderTextureFormat format = RenderTextureFormat.ARGB32;
        FilterMode filter = FilterMode.Bilinear;

        rt = new RenderTexture(texSize, texSize, depth, format);
        rt.autoGenerateMips = false;
        rt.filterMode = filter;
        rt.Create();
    }

    internal void Initialize()
    {
        CreateRenderTexture();
        BindRenderTexture();
        initialized = true;
    }

    void BindRenderTexture()
    {
        mirrorCam.targetTexture = rt;
        mirrorMat.mainTexture = rt;
    }

    void ReleaseRT()
    {
        rt.DiscardContents();
        rt.Release();
        rt = null;
    }

    internal void Release()
    {
        // The camera is detached before its texture is freed; resetting initialized lets a later
        // OnEnable or Refresh build a new one.
        mirrorCam.targetTexture = null;
        ReleaseRT();
        initialized = false;
    }

    void OnDestroy()
    {
        Release();
    }
}
