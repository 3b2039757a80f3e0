/*
 * Draws a disc or ring as UI geometry and limits pointer hits to that same shape. OnPopulateMesh
 * walks round the circle one segment at a time and emits quads for up to three concentric bands:
 * an inner soft edge (ring only), the solid body, and an outer soft edge. Each band keeps a
 * four-vertex array whose last two vertices hold the previous step's first two, so every quad
 * joins the current edge to the one before it. The raycast filter derives radius and hole the same
 * way as the mesh.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Circle : MaskableGraphic, ICanvasRaycastFilter
{
	public override Texture mainTexture
	{
		// Falls back to the built-in white texture, so the graphic still draws when no texture is
		// assigned.
		get { return texture == null ? s_WhiteTexture : texture; }
	}

	public Texture texture;
	public bool fill = true;
	public float thickness = 5.0f;
	public float smooth = 2.0f;
	[Range(0.0f, 360.0f)]
	public int segments = 36;

	/// <summary>
	/// Accepts points within radius of the local origin. For a ring, points closer than the hole
	/// are rejected as well.
	/// </summary>
	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		Vector2 point;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, sp, eventCamera, out point);
		float distance = point.magnitude;
		float radius = Mathf.Min(rectTransform.rect.width, rectTransform.rect.height) / 2.0f;
		float hole = radius - thickness;
		if(!fill && distance < hole)
		{
			return false;
		}
		return distance <= radius;
	}

	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();

		var inside = new UIVertex[4];
		var outer = new UIVertex[4];
		var gradient = new UIVertex[4];
		InitVerts(inside);
		InitVerts(outer);
		InitVerts(gradient);
		// Bands map to texture columns: the inner edge spans u 0 to 0.5, the body stays at 0.5,
		// and the outer edge spans 0.5 to 1.
		inside[0].uv0.x = 0.0f;
		inside[1].uv0.x = 0.5f;
		outer[0].uv0.x = 0.5f;
		outer[1].uv0.x = 0.5f;
		gradient[0].uv0.x = 0.5f;
		gradient[1].uv0.x = 1.0f;

		// Example: a 100 by 60 rect with thickness 5 and smooth 2 gives radius 30 and hole 25. The
		// bands then run 25–27, 27–28 and 28–30, and the body starts at 0 when filled.
		float radius = Mathf.Min(rectTransform.rect.width, rectTransform.rect.height) / 2.0f;
		float hole = radius - thickness;
		// Runs segments + 1 times so the last step reaches 2π and closes the circle. Step 0 only
		// seeds the previous-edge vertices. With segments at 0 the loop runs once and adds no
		// quad.
		for(int i = 0; i < segments + 1; ++i)
		{
			float angle = i * Mathf.PI * 2.0f / segments;
			float cos = Mathf.Cos(angle);
			float sin = Mathf.Sin(angle);

			if(!fill)
			{
				CopyPrevious(inside);
				inside[0].position = new Vector2(cos * hole, sin * hole);
				inside[1].position = new Vector2(cos * (hole + smooth), sin * (hole + smooth));
				if(i > 0)
				{
					vh.AddUIVertexQuad(inside);
				}
			}

			CopyPrevious(outer);
			outer[0].position = fill ? Vector2.zero : new Vector2(cos * (hole + smooth), sin * (hole + smooth));
			outer[1].position = new Vector2(cos * (radius - smooth), sin * (radius - smooth));
			if(i > 0)
			{
				vh.AddUIVertexQuad(outer);
			}

			CopyPrevious(gradient);
			gradient[0].position = new Vector2(cos * (radius - smooth), sin * (radius - smooth));
			gradient[1].position = new Vector2(cos * radius, sin * radius);
			if(i > 0)
			{
				vh.AddUIVertexQuad(gradient);
			}
		}
	}

	/// <summary>
	/// Moves the current edge (vertices 0 and 1) into slots 3 and 2, so the next quad's vertices 0,
	/// 1, 2, 3 go round its outline.
	/// </summary>
	private static void CopyPrevious(UIVertex[] verts)
	{
		verts[3] = verts[0];
		verts[2] = verts[1];
	}

	private void InitVerts(UIVertex[] verts)
	{
		for(int i = 0; i < 4; ++i)
		{
			verts[i] = UIVertex.simpleVert;
			verts[i].color = color;
		}
	}
}
