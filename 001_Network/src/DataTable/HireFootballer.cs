namespace DataTable
{
    /// <summary>
    /// 選手獲得（フリーキック）の判定
    /// </summary>
    public class HireFootballer
    {
        /// <summary>判定の段階（D が最低、A が最高）</summary>
        public enum Grade
        {
            D,
            C,
            B,
            A,
        }
    }
}
