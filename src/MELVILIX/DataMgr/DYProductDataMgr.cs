/*
 * Stores how many times each paid product has been bought, keyed by the product ID as a string, in
 * the "productdata" save file. It derives totals from those counts. BuyProductSucess records a
 * purchase and saves at once. The getters read the stored counts, and GetTotalChargeVal prices
 * them through the FF_PayData config table.
 */
using UnityEngine;

namespace MELVILIX.DataMgr
{
    public class DYProductDataMgr :DYBaseDataMgr<DYProductDataDTO>
    {

        public DYProductDataMgr()
            : base()
        {
            
        }
        
        public override void LoadLocalData()
        {
            LoadFileImp("productdata");
        }

        public override void InitDataImp()
        {
            
        }

     
        /// <summary>
        /// The entry is created on the first purchase, so the first call for a product returns 1
        /// and the second returns 2. The save happens before the new count is returned.
        /// </summary>
        public int BuyProductSucess(int productId)
        {
            string id = productId.ToString();
            if (!m_GameData.ProductDataDic.ContainsKey(id))
            {
                m_GameData.ProductDataDic.Add(id,new DYProductItemDTO(productId));
            }
            m_GameData.ProductDataDic[id].Times += 1;
            SaveLocalData();
            return m_GameData.ProductDataDic[id].Times;
        }

        public float GetTotalChargeVal()
        {
            float totalChargeVal = 0;
            foreach (var item in m_GameData.ProductDataDic)
            {
                DYProductItemDTO dto = item.Value;
                int pID = dto.ProductId;
                DYFF_PayItem payItem = Global.gApp.gGameData.FF_PayData.Get(pID);
                // Each product adds its price times its purchase count, e.g. two purchases at 6
                // add 12.
                totalChargeVal += (payItem.price * dto.Times);
            }
            return totalChargeVal;
        }

        public int GetTotalChargeTimes(int productId)
        {
            string id = productId.ToString();
            if (m_GameData.ProductDataDic.ContainsKey(id))
            {
                return m_GameData.ProductDataDic[id].Times;
            }
            // A product that was never bought has no entry and reports 0.
            return 0;
        }

        public int GetTotalChargeTimes()
        {
            int times = 0;
            foreach (var item in m_GameData.ProductDataDic)
            {
                DYProductItemDTO dto = item.Value;
                times += dto.Times;
            }
            return times;
        }

      
    }
}
