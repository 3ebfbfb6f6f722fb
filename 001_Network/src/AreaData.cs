/*
 * Area record that links a name to a nationality id. GetNationalityData resolves that id through
 * NationalityDataManager.Get.
 */
using System;


[Serializable]
public class AreaData : DataBase.DataBasis
{
    public readonly int id;
    public readonly int nationality_id;
    public readonly string name;

    private AreaData() { }
    protected AreaData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        SerializeHelper.Constructor(this, info, context);
    }

    public NationalityData GetNationalityData()
    {
        NationalityData data = NationalityDataManager.Get(nationality_id);
        return data;
    }
}
