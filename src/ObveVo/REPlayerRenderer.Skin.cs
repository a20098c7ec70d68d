using UnityEngine;
using ObveVo;

namespace ObveVo
{
    /// <summary>
    /// 人物渲染，负责人物的皮肤渲染和动画渲染
    /// </summary>
    public partial class REPlayerRenderer : Photon.MonoBehaviour
    {
        /// <summary>
        /// 皮肤贴图宽高相关静态变量
        /// </summary>
        static public readonly float TexWidth = 64;
        /// <summary>
        /// UV tables below are in texel units of a 64x32 skin; dividing by TexWidth and TexHeight
        /// gives 0..1 coordinates, e.g. the head front {8, 24, 8, 8} spans u 0.125..0.25 and v
        /// 0.75..1.
        /// </summary>
        static public readonly float TexHeight = 32;
        #region 皮肤UV定义

        // 皮肤UV定义，第一列 UV 左下角x坐标，第二列 UV 左下角y坐标，第三列 UV 宽度，第四列 UV 高度
        // 头部
        static public readonly float[,] HeadUvs =
        {
            /* 顶部 */   {32, 24, 8, 8},
            /* 底部 */   {40, 24, 8, 8},
            /* 左侧 */   {0, 24, 8, 8},
            /* 前方 */   {8, 24, 8, 8},
            /* 右侧 */   {16, 24, 8, 8},
            /* 背面 */   {24, 24, 8, 8},
        };

        // 身体
        static public readonly float[,] BodyUvs =
    {
            /* 顶部 */   {24, 20, 8, 4},
            /* 底部 */   {24, 16, 8, 4},
            /* 左侧 */   {0, 12, 4, 12},
            /* 前方 */   {4, 12, 8, 12},
            /* 右侧 */   {12, 12, 4, 12},
            /* 背面 */   {16, 12, 8, 12},
        };

        // 左腿
        static public readonly float[,] LLegUvs =
    {
            /* 顶部 */   {36, 8, 4, 4},
            /* 底部 */   {36, 4, 4, 4},
            /* 左侧 */   {20, 0, 4, 12},
            /* 前方 */   {24, 0, 4, 12},
            /* 右侧 */   {28, 0, 4, 12},
            /* 背面 */   {32, 0, 4, 12},
        };
        // 右腿
        static public readonly float[,] RLegUvs =
    {
            /* 顶部 */   {36, 8, 4, 4},
            /* 底部 */   {36, 4, 4, 4},
            /* 左侧 */   {20, 0, 4, 12},
            /* 前方 */   {24, 0, 4, 12},
            /* 右侧 */   {28, 0, 4, 12},
            /* 背面 */   {32, 0, 4, 12},
        };

        // 左臂
        static public readonly float[,] LArmUvs =
    {
            /* 顶部 */   {16, 8, 4, 4},
            /* 底部 */   {16, 4, 4, 4},
            /* 左侧 */   {0, 0, 4, 12},
            /* 前方 */   {4, 0, 4, 12},
            /* 右侧 */   {8, 0, 4, 12},
            /* 背面 */   {12, 0, 4, 12},
        };

        // 右臂
        static public readonly float[,] RArmUvs =
    {
            /* 顶部 */   {16, 8, 4, 4},
            /* 底部 */   {16, 4, 4, 4},
            /* 左侧 */   {0, 0, 4, 12},
            /* 前方 */   {4, 0, 4, 12},
            /* 右侧 */   {8, 0, 4, 12},
            /* 背面 */   {12, 0, 4, 12},
        };

        #endregion
        /// <summary>
        /// Each UV table keeps face order top, bottom, left, front, right, back; the mesh builder
        /// reads rows by that index, so reordering rows swaps faces.
        /// </summary>
        /// <summary>
        /// Sets the same texture on all six part materials. Reading .material gives each renderer
        /// its own material instance, so the swap stays on this character and leaves other players
        /// untouched.
        /// </summary>
        public void ChangeSkinByTexture(Texture2D tex)
        {
            HeadObj.GetComponent<MeshRenderer>().material.mainTexture = tex;
            BodyObj.GetComponent<MeshRenderer>().material.mainTexture = tex;
            RArmObj.GetComponent<MeshRenderer>().material.mainTexture = tex;
            LArmObj.GetComponent<MeshRenderer>().material.mainTexture = tex;
            RLegObj.GetComponent<MeshRenderer>().material.mainTexture = tex;
            LLegObj.GetComponent<MeshRenderer>().material.mainTexture = tex;
        }
        /// <summary>
        /// Records the skin name first so the per-frame comparison against the wanted skin sees it
        /// as applied and stops re-initialising.
        /// </summary>
        public void ChangeSkinByMaterial(Material mat,string skin)
        {
            m_SkinName = skin;
            HeadObj.GetComponent<MeshRenderer>().material = mat;
            BodyObj.GetComponent<MeshRenderer>().material = mat;
            RArmObj.GetComponent<MeshRenderer>().material = mat;
            LArmObj.GetComponent<MeshRenderer>().material = mat;
            RLegObj.GetComponent<MeshRenderer>().material = mat;
            LLegObj.GetComponent<MeshRenderer>().material = mat;
        }
    }
}
