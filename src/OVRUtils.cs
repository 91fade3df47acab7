/*
 * Static helpers reset or copy a GameObject's local transform; the instance helpers copy one
 * render texture into another by drawing a quad once per material pass, optionally flipped
 * vertically.
 */
using UnityEngine;

// Miscellaneous utilities, written so as to not introduce any prerequisites.
public class OVRUtils
{
    public static void SetLocalTransformIdentity(ref GameObject gameObject)
    {
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localRotation = Quaternion.identity;
        gameObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// World position and rotation of xfrm become local values, so they match xfrm only under an
    /// untransformed parent.
    /// </summary>
    public static void SetLocalTransform(ref GameObject gameObject, ref Transform xfrm)
    {
        gameObject.transform.localPosition = xfrm.position;
        gameObject.transform.localRotation = xfrm.rotation;
        gameObject.transform.localScale = xfrm.localScale;
    }

    public void Blit(RenderTexture source, RenderTexture dest, Material m, bool flip)
    {
        // Binds dest as the target and exposes source as global _MainTex so every pass samples it.
        RenderTexture.active = dest;
        source.SetGlobalShaderProperty("_MainTex");
        GL.PushMatrix();
        // LoadOrtho maps 0 to 1 onto the viewport, so the unit quad covers it fully.
        GL.LoadOrtho();
        for (int i = 0; i < m.passCount; i++)
        {
            m.SetPass(i);
            DrawQuad(flip);
        }
        GL.PopMatrix();
    }

    public void DrawQuad(bool flip)
    {
        GL.Begin(GL.QUADS);
        // Flipping swaps the V coordinates, turning the image upside down.
        if (flip)
        {
            GL.TexCoord2(0.0f, 1.0f);
            GL.Vertex3(0.0f, 0.0f, 0.1f);
            GL.TexCoord2(1.0f, 1.0f);
            GL.Vertex3(1.0f, 0.0f, 0.1f);
            GL.TexCoord2(1.0f, 0.0f);
            GL.Vertex3(1.0f, 1.0f, 0.1f);
            GL.TexCoord2(0.0f, 0.0f);
            GL.Vertex3(0.0f, 1.0f, 0.1f);
        }
        else
        {
            GL.TexCoord2(0.0f, 0.0f);
            GL.Vertex3(0.0f, 0.0f, 0.1f);
            GL.TexCoord2(1.0f, 0.0f);
            GL.Vertex3(1.0f, 0.0f, 0.1f);
            GL.TexCoord2(1.0f, 1.0f);
            GL.Vertex3(1.0f, 1.0f, 0.1f);
            GL.TexCoord2(0.0f, 1.0f);
            GL.Vertex3(0.0f, 1.0f, 0.1f);
        }
        GL.End();
    }
}
