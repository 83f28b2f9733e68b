/*
 * Switches a material between opaque and transparent rendering at runtime by writing the surface,
 * blend, depth-write, keyword, render-queue and RenderType tag values that a Lit shader reads.
 * ChangeTransparency writes _Surface and _Blend first and then calls SetupMaterialBlendMode, which
 * reads those two properties back to choose the source and destination blend factors. The two
 * nested enums hold the integer codes written to _Surface and _Blend.
 */
using UnityEngine;

namespace Common
{
    /// <summary>
    /// Lit系シェーダーのパラメータを調整するクラス。
    /// </summary>
    public static class RuntimeLitShaderParamChanger
    {
        // 透明状態の変更
        public static void ChangeTransparency(Material material, bool transparent)
        {
            // A null material is ignored rather than throwing.
            if (material == null)
            {
                return;
            }

            if (transparent)
            {
                material.SetOverrideTag("RenderType", "Transparent");
                // Depth writes are turned off so a transparent surface does not hide what is drawn
                // behind it later in the queue.
                material.SetInt("_ZWrite", 0);
                material.SetInt("_Surface", (int)SurfaceType.Transparent);
                // _Blend is always written as Alpha (0) here, so the blend setup below takes its
                // alpha-blend case.
                material.SetInt("_Blend", (int)BlendMode.Alpha);
                material.EnableKeyword("_SURFACE_TYPE_TRANSPARENT");
                material.renderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent;
            }
            else
            {
                // The opaque branch sets the opposite values: tag cleared, depth writes on,
                // keyword off and the Geometry queue instead of Transparent.
                material.SetOverrideTag("RenderType", "");
                material.SetInt("_ZWrite", 1);
                material.SetInt("_Surface", (int)SurfaceType.Opaque);
                material.SetInt("_Blend", (int)BlendMode.Alpha);
                material.DisableKeyword("_SURFACE_TYPE_TRANSPARENT");
                material.renderQueue = (int)UnityEngine.Rendering.RenderQueue.Geometry;
            }

            // Runs last because it reads back the _Surface and _Blend values written above; called
            // earlier, it would pick blend factors from the material's old state.
            SetupMaterialBlendMode(material);
        }

        // URPのLitシェーダー用のマテリアルブレンドモードとして設定するメソッド
        private static void SetupMaterialBlendMode(Material material)
        {
            // マテリアルがnullの場合は処理しない
            if (material == null)
            {
                return;
            }

            // マテリアルの「_Surface」プロパティがOpaque以外の場合
            if (material.GetFloat("_Surface") != 0)
            {
                // マテリアルの「_Blend」プロパティに応じて以下を行う
                switch (material.GetFloat("_Blend"))
                {
                    // Reached only when _Surface reads non-zero. _Blend is read as a float and
                    // matched against the labels 0 to 3, the same codes as BlendMode. Any other
                    // value matches no case and leaves _SrcBlend, _DstBlend and _ZWrite unchanged.
                    case 0:
                        // アルファブレンド設定
                        material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                        material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                        material.SetInt("_ZWrite", 0);
                        break;
                    case 1:
                        // プリマルチプライ設定
                        material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                        material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                        material.SetInt("_ZWrite", 0);
                        break;
                    case 2:
                        // 加算設定
                        material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                        material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.One);
                        material.SetInt("_ZWrite", 0);
                        break;
                    case 3:
                        // 乗算設定
                        material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.DstColor);
                        // Multiply: with SrcBlend DstColor and DstBlend Zero, the result is source
                        // colour × destination colour.
                        material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                        material.SetInt("_ZWrite", 0);
                        break;
                }
            }
            else
            {
                // 不透明設定
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                // One and Zero make the source replace the framebuffer colour. _ZWrite is not
                // touched here, so opaque depth writing relies on ChangeTransparency having set it
                // to 1.
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
            }
        }

        /// <summary>
        /// マテリアルの透明度を変更する際に使用するマテリアルのサーフェイスタイプです。
        /// </summary>
        public enum SurfaceType
        {
            Opaque = 0, // ※透明度が不要な場合は0
            Transparent = 1, // ※透明度が必要な場合は1
        }

        /// <summary>
        /// マテリアルを透明にする方法です。
        /// </summary>
        public enum BlendMode
        {
            Alpha = 0,
            Premultiply = 1,
            Additive = 2,
            Multiply = 3,
        }
    }
}
