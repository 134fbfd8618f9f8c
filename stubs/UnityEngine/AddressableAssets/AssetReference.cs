// Stand-in for Unity Addressables' asset references (UnityEngine.AddressableAssets.AssetReference, AssetReferenceT<T>, AssetReferenceGameObject, AssetReferenceSprite): a key string.
using System;

namespace UnityEngine.AddressableAssets
{
    /// <summary>
    /// A reference to an addressable asset by key (the asset's name or a registered prefab key).
    /// </summary>
    [Serializable]
    public class AssetReference
    {
        [SerializeField] internal string m_AssetGUID;

        public AssetReference(string guid)
        {
            m_AssetGUID = guid;
        }

        public object RuntimeKey => m_AssetGUID;
    }

    /// <summary>
    /// A reference to an asset of type TObject.
    /// </summary>
    [Serializable]
    public class AssetReferenceT<TObject> : AssetReference where TObject : Object
    {
        public AssetReferenceT(string guid) : base(guid)
        {
        }
    }

    /// <summary>
    /// A reference to a prefab.
    /// </summary>
    [Serializable]
    public class AssetReferenceGameObject : AssetReferenceT<GameObject>
    {
        public AssetReferenceGameObject(string guid) : base(guid)
        {
        }
    }

    /// <summary>
    /// A reference to a sprite.
    /// </summary>
    [Serializable]
    public class AssetReferenceSprite : AssetReferenceT<Sprite>
    {
        public AssetReferenceSprite(string guid) : base(guid)
        {
        }
    }
}
