/*
 * Sets the layer on an object and then recurses into every child, so the whole subtree ends up on
 * one layer.
 */
using UnityEngine;

namespace ApplicationExtensionMethods
{
    /// <summary>
    /// GameObject の拡張
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// 自身と子孫すべての Layer を設定する
        /// </summary>
        public static void SetLayerRecursively(this GameObject obj, int layer)
        {
            obj.layer = layer;
            foreach (Transform child in obj.transform)
            {
                // The recursion goes as deep as the hierarchy does.
                SetLayerRecursively(child.gameObject, layer);
            }
        }
    }
}
