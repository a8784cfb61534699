/*
 * Keeps this object's renderer material on the render queue stored in renderQuene, rewriting it
 * each frame only when it differs.
 */
using UnityEngine;
using VelbeRio.Table;

public class UIRenderQueue : MonoBehaviour {

    public int renderQuene;

    private Renderer re;
    void Start () 
    {
        re = renderer;
    }

    public void Update()
    {

        if (re != null && re.material != null && re.material.renderQueue != renderQuene)
        {
            re.material.renderQueue = renderQuene;
        }
    }
}
