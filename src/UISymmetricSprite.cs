/*
 * Sprite whose atlas image is one half; after sizing, it doubles the x scale to make room for the
 * mirrored half.
 */
using UnityEngine;

/*
 * 对称图标：图集里只放左半边，m_Symmetric 时镜像出右半边，整体宽度是图片的两倍
 */
public class UISymmetricSprite : UISprite
{
    public bool m_Symmetric = true;

    public new void MakeSizePerfect()
    {
        base.MakeSizePerfect();
        if (m_Symmetric && sprite != null)
        {
            Vector3 scale = transform.localScale;
            transform.localScale = new Vector3(scale.x * 2f, scale.y, scale.z);
        }
    }
}
