using UnityEngine;

/// <summary>
/// キャリアのエリア・リーグ一覧で項目の下に開く詳細パネルの基底。
/// CareerListSwitcher が項目を eOriginalSize から eExpandedSize まで広げて中に置く
/// </summary>
public class CareerDetailPanel : MonoBehaviour
{
    /// <summary>開く前の項目の高さ</summary>
    public int eOriginalSize;

    /// <summary>詳細パネルを開いた時の項目の高さ</summary>
    public int eExpandedSize;

    /// <summary>表示中のエリア</summary>
    protected AreaObject m_currAreaObj;

    /// <summary>
    /// 詳細を設定する
    /// </summary>
    public virtual void SetDetail(CareerAreaItemPanel item_panel, AreaObject.AreaParam area_param, AreaObject area_obj)
    {
        m_currAreaObj = area_obj;
    }

    /// <summary>
    /// 賞品の選手を代替選手に置き換えた選手 ID
    /// </summary>
    protected int exchangeSubstituteFootballer(int pc_footballer_id, bool is_dummy)
    {
        return SubstituteFootballerDataManager.Substitute(pc_footballer_id, is_dummy);
    }
}
