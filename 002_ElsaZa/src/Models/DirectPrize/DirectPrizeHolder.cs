/*
 * Loads the voucher catalog through one shared holder and keeps the entries that can still be
 * redeemed, exposing their count as a notifying Quantity property. SearchPrizes empties PrizeList
 * first, so the list reads as empty while the request runs; on a non-zero answer code it stays
 * empty and Quantity keeps its previous value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using INotifyPropertyChanged = System.ComponentModel.INotifyPropertyChanged;
using System.Linq;
using WSClient.Model;

namespace ElsaZa.Models.DirectPrize
{
    public class DirectPrizeHolder : BaseNotificationChangedModel
    {
        public List<VoucherList> PrizeList { get; }

        private int _quantity;

        public int Quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                _quantity = value;
                OnPropertyChanged("Quantity");
            }
        }

        public DirectPrizeHolder()
        {
            PrizeList = new List<VoucherList>();
        }

        public async Task SearchPrizes()
        {
            PrizeList.Clear();
            var response = await new GetVoucherCatalogListRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                Valid = 0,
                Filter = "1",
            }.Send();
            if (response.AnswerCode != 0)
                return;
            // A voucher list is kept when any catalog item has an enabled prize and any item has
            // stock above zero, not necessarily the same item, and it has no expiration date or
            // one later than now.
            PrizeList.AddRange(response.VoucherLists.FindAll(it =>
               {
                   if (it.PrizeCatalogList.Any(i => i.Prize.Flags.Enabled) && it.PrizeCatalogList.Any(i => i.Prize.Stock > 0))
                   {
                       return it.ExpirationDate == null || (it.ExpirationDate > DateTime.Now);
                   }
                   return false;
               }));
            Quantity = PrizeList.Count;
        }

        public static DirectPrizeHolder Shared { get; } = new DirectPrizeHolder();
    }
}
