// Stand-in for TextMesh Pro's TextMeshPro: a text in the world (3D) instead of on a canvas.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
