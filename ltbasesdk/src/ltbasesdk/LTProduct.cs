/*
 * Carries one product purchase as seventeen text values covering order, product, price, server,
 * quantity, currency, delivery URL, extensions and role levels. Each value is stored through a
 * get/set property with no checks or conversion. Numeric-looking values such as price, coinNum,
 * buyNum and rate are kept as text, so "6" and "6.00" stay distinct, and any arithmetic is left to
 * whoever reads them.
 */
using System;

namespace ltbasesdk
{
    
    public class LTProduct
    {

        /// <summary>
        /// Exposed through the property OrderId1, because C# cannot give a property the same name
        /// as this field in the same class.
        /// </summary>
        private String OrderId;

        private String productId;

        private String productName;

        private String productDesc;

        /// <summary>
        /// Stored as given, with no format, sign or decimal check.
        /// </summary>
        private String price;

        private String serverId;

        /// <summary>
        /// coinNum and buyNum are also plain text, so "0", "" and null are all accepted and stay
        /// distinct.
        /// </summary>
        private String coinNum;
        


        private String buyNum;

        private String currency;

        /// <summary>
        /// Kept apart from currency and currencyType; nothing here ties the three together or
        /// checks them against each other.
        /// </summary>
        private String rate;

        private String currencyType;

        private String gamedDeliverUrl;

        private String extension;

        private String webextension;

        private String rolelv;

        /// <summary>
        /// Declared with string while the others use String; both name the same type.
        /// </summary>
        private string roleVipLv;

        /// <summary>
        /// The property name carries a trailing 1 because the backing field already uses the name
        /// OrderId.
        /// </summary>
        public string OrderId1
        {
            get
            {
                return OrderId;
            }
            set
            {
                OrderId = value;
            }
        }

        public string ProductId
        {
            get
            {
                return productId;
            }
            set
            {
                productId = value;
            }
        }

        public string ProductName
        {
            get
            {
                return productName;
            }
            set
            {
                productName = value;
            }
        }

        public string ProductDesc
        {
            get
            {
                return productDesc;
            }
            set
            {
                productDesc = value;
            }
        }

        public string Price
        {
            get
            {
                return price;
            }
            set
            {
                price = value;
            }
        }

        public string ServerId
        {
            get
            {
                return serverId;
            }
            set
            {
                serverId = value;
            }
        }

        public string CoinNum
        {
            get
            {
                return coinNum;
            }
            set
            {
                coinNum = value;
            }
        }

        public string BuyNum
        {
            get
            {
                return buyNum;
            }
            set
            {
                buyNum = value;
            }
        }

        public string Currency
        {
            get
            {
                return currency;
            }
            set
            {
                currency = value;
            }
        }

        public string Rate
        {
            get
            {
                return rate;
            }
            set
            {
                rate = value;
            }
        }

        public string CurrencyType
        {
            get
            {
                return currencyType;
            }
            set
            {
                currencyType = value;
            }
        }

        public string GamedDeliverUrl
        {
            get
            {
                return gamedDeliverUrl;
            }
            set
            {
                gamedDeliverUrl = value;
            }
        }

        public string Extension
        {
            get
            {
                return extension;
            }
            set
            {
                extension = value;
            }
        }



        public string Webextension
        {
            get
            {
                return webextension;
            }
            set
            {
                webextension = value;
            }
        }

        public string Rolelv
        {
            get
            {
                return rolelv;
            }
            set
            {
                rolelv = value;
            }
        }

        public string RoleVipLv
        {
            get
            {
                return roleVipLv;
            }
            set
            {
                roleVipLv = value;
            }
        }
    }
}
