/*
 * Draws a circle of the given radius with a LineRenderer added at wake, placed around the object's
 * local position. Its additive material starts fully transparent.
 */
using UnityEngine;

public class CuttingLineController : MonoBehaviour
{
    private int size;
    private LineRenderer lineRenderer;
    private float theta_scale = 0.01f;
    [SerializeField]
    private float radius = 50;

    void Awake()
    {
        // 2π / 0.01 ≈ 628.3, which truncates to 628. Adding one gives 629 vertices.
        float sizeValue = (2.0f * Mathf.PI) / theta_scale;
        size = (int)sizeValue;
        size++;

        lineRenderer = gameObject.AddComponent<LineRenderer>();
        lineRenderer.material = new Material(Shader.Find("Particles/Additive"));
        lineRenderer.SetWidth(0.1f, 0.1f);
        lineRenderer.SetVertexCount(size);
        lineRenderer.material.SetColor("_TintColor", new Vector4(2.55f, 2.55f, 2.55f, 0f));
        // Positions are given in the object's local space.
        lineRenderer.useWorldSpace = false;
    }

    void Update()
    {
        float theta = 0f;
        for (int i = 0; i < size; i++)
        {
            // Each step adds 2π·0.01 ≈ 0.0628 rad, so the 629 vertices wind about six times around
            // the same circle.
            theta += (2.0f * Mathf.PI * theta_scale);
            float x = radius * Mathf.Cos(theta);
            float y = radius * Mathf.Sin(theta);
            x += gameObject.transform.localPosition.x;
            y += gameObject.transform.localPosition.y;
            Vector3 pos = new Vector3(x, y, 0);
            lineRenderer.SetPosition(i, pos);
        }
    }
}
