/*
 * Plain data holder that pairs a renderer with a rim color, a rim power and a shader.
 */
using UnityEngine;


using ICSharpCode.SharpZipLib.Tar;

using ICSharpCode.SharpZipLib.GZip;



public class SkinnedMeshRendererWithRimColor
{
    public UnityEngine.Renderer _renderer;
    public Color _rimColor;
    public float _rimPower;
	public Shader _shader;
}
