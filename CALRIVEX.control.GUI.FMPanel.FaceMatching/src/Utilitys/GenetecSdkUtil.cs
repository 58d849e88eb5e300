/*
 * Looks up an entity by its GUID string through the SDK engine and returns it only when it is a
 * camera, otherwise null; any failure, such as a malformed GUID, is rethrown wrapped in
 * FaceMatchingException.
 */
using System;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    // ############ クラス概要 ############
    /// <summary>
    /// Genetec SDKのご使用する処理
    /// </summary>
    public static class GenetecSdkUtil {
        /// <summary>
        /// Genetec SDKからカメラのエンティティを取得する
        /// </summary>
        /// <param name="sdk">SDK</param>
        /// <param name="targetGuid">対象GUID</param>
        /// <returns>Entity.カメラエンティティ</returns>
        public static Entity GetCameraEntity(IEngine sdk, string targetGuid) {
            Entity entity = null;
            // A GUID string shorter than 36 characters is left-padded with '0' before it is
            // parsed.
            try {
                // カメラ情報取得
                var sdkEntity = sdk.GetEntity(new Guid(targetGuid.PadLeft(36, '0')));
                if (sdkEntity != null) {
                    // An entity of another type gives null, just like a missing one.
                    if (sdkEntity.EntityType == EntityType.Camera) {
                        entity = sdkEntity;
                    }
                }
            } catch (Exception ex) {
                throw new FaceMatchingException(ex);
            }
            return entity;
        }
    }
}
