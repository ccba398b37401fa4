/*
 * Shows a timed promotional offer. Awake looks up texts, reward groups and the purchase button by
 * child name through the generic view. Setup fills them from a PromoPurchases record, the prices
 * and the reward counts, and stores a function that Update calls every frame to refresh the
 * remaining time. Setup must come after Awake because it writes to the fields Awake resolves.
 */
using System;
using GalraLio.MyGym.Data;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.MyGym.View.UI
{
    /// <summary>
    /// Returns the time left on the offer; polled every frame once handed to Setup.
    /// </summary>
    public delegate TimeSpan TimerUpdate_delegate();

    public class PromoView : UIBaseView
    {
        /// <summary>
        /// Null until Setup runs, and Update does nothing while it is null.
        /// </summary>
        private TimerUpdate_delegate timeUpdateFunc = null;

        private Text header;
        private Text description;
        private Text discount;
        private Text txtBucks;
        private Text txtCoins;
        private Text comboFitBucks;
        private Text comboCoins;
        private GameObject bucksObj;
        private GameObject coinsObj;
        private GameObject coinsAndBucksObj;

        private Text timeLeft;
        private Text oldPrice;
        private Text newPrice;
        /// <summary>
        /// Exposed so other code can attach purchase handling to the button found in Awake.
        /// </summary>
        public Button buyBtn { get; private set; }

		/// <summary>
		/// A new WindowTypes.Promo instance is returned on every read.
		/// </summary>
		public override WindowType Type {
			get { return new WindowTypes.Promo ();}
		}

        /// <summary>
        /// Each name must match an element of the generic view; the lookups are done once here and
        /// reused by Setup and Update.
        /// </summary>
        protected void Awake()
        {
            base.Awake();
            var view = genericView;
            header = view.GetComponent<Text>("header");
            description = view.GetComponent<Text>("description");
            discount = view.GetComponent<Text>("discount");
            txtBucks = view.GetComponent<Text>("fitbucks");
            txtCoins = view.GetComponent<Text>("coins");
            comboFitBucks = view.GetComponent<Text>("comboBucksCount");
            comboCoins = view.GetComponent<Text>("comboCoins");
            bucksObj = view.GetTransform("bucksobj").gameObject;
            coinsObj = view.GetTransform("coinsobj").gameObject;
            coinsAndBucksObj = view.GetTransform("coinsAndBucks").gameObject;
            timeLeft = view.GetComponent<Text>("timeleft");
            oldPrice = view.GetComponent<Text>("oldprice");
            newPrice = view.GetComponent<Text>("newprice");
            buyBtn = view.GetComponent<Button>("purchaseButton");
        }

        public void Setup(PromoPurchases setupInfo, decimal oldPrice_, decimal newPrice_, int coins, int bucks, TimerUpdate_delegate timeUpdate_)
        {
            header.text = Loc.Get(setupInfo.header);
            description.text = Loc.Get(setupInfo.description);
            discount.text = "-" + setupInfo.discount.ToString() + "%";
            // When both rewards are positive, only the combined group is shown. Otherwise each
            // single group is visible only if its count is positive: with 50 bucks and 0 coins,
            // only the bucks group shows, and with both at 0 every group is hidden.
            if (bucks > 0 && coins > 0)
            {
                bucksObj.SetActive(false);
                coinsObj.SetActive(false);
                coinsAndBucksObj.SetActive(true);
                comboFitBucks.text = bucks.ToString();
                comboCoins.text = coins.ToString();
            }
            else
            {
                coinsAndBucksObj.SetActive(false);
                bucksObj.SetActive(bucks > 0);
                coinsObj.SetActive(coins > 0);
                txtBucks.text = bucks.ToString();
                txtCoins.text = coins.ToString();
            }
            // Shows the raw duration until the first Update with a timer function replaces it.
            timeLeft.text = setupInfo.duration.ToString();
            // Prices use the default decimal formatting with a dollar prefix, so 4.99m is shown as
            // "$4.99".
            this.oldPrice.text = "$" + oldPrice_.ToString();
            newPrice.text = "$" + newPrice_.ToString();
            this.timeUpdateFunc = timeUpdate_;
        }

        /// <summary>
        /// Once the remaining time reaches zero or below, the time text is blanked, and the
        /// function keeps being polled every frame.
        /// </summary>
        private void Update()
        {
            if (this.timeUpdateFunc != null)
            {
                var remaining = this.timeUpdateFunc();
                if (remaining > TimeSpan.Zero)
                {
                    this.timeLeft.text = string.Format(PrintHelper.GetTimeString(remaining), new object[] { });
                }
                else
                {
                    this.timeLeft.text = string.Empty;
                }
            }
        }
    }
}
