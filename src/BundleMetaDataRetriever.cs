/*
 * Resolves purchase metadata for one item of one skin bundle. ChangeBundle sets the bundle name
 * and ChangeItem sets the item index, both before any getter is used. Each getter fetches that
 * bundle from SkinDataBase.Inst again and indexes into it.
 */
using UnityEngine;

public class BundleMetaDataRetriever
{
    private string bundle;
    private int id;

    public BundleMetaDataRetriever()
    {

    }

    public void ChangeBundle(string b)
    {
           bundle = b;
    }

    public void ChangeItem(int index)
    {
        id = index;
    }

    public PurchasableMeta GetMeshMeta()
    {
        return SkinDataBase.Inst.GetBundle(bundle).MeshMeta[id];
    }

    public PurchasableMeta GetTextureMeta(int index)
    {
        return SkinDataBase.Inst.GetBundle(bundle).TextureMeta[id].PMeta[index];
    }

    public PurchasableMeta GetColorMeta(int index)
    {
        return SkinDataBase.Inst.GetBundle(bundle).ColorMeta[id].PMeta[index];
    }
}
