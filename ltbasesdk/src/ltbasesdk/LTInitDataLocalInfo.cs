/*
 * Holds the init values the SDK keeps on the client side: the init URL, service, channel, op,
 * device group and locale IDs, statistics and GSC URLs, notice settings, the CDN list and a
 * pre-privacy URL. Each value sits behind a get/set property that stores it without checks or
 * conversion. ToString writes all fourteen values into one brace-wrapped line.
 */
using System;

namespace ltbasesdk
{
    
    public class LTInitDataLocalInfo
    {
        private string initUrl;

        private string serviceID;

        private string channelID;

        private string opID;

        private string deviceGroupID;

        private string localeID;

        /// <summary>
        /// String and string name the same type, so these fields behave like the others.
        /// </summary>
        private String statisticsURL;

        private String gscURL;

        private String promptNotistyle;

        /// <summary>
        /// A long defaulting to 0; nothing here fixes its unit or range.
        /// </summary>
        private long prompNotiDelayed;

        /// <summary>
        /// An int defaulting to 0, set only through IsNotice.
        /// </summary>
        private int isNotice;

        private string cdnPathList;

        private string prePrivacyUrl;

        //登录前普通公告开关
        private string ltLoginFrontNoticeSwitch = "1";

        public int IsNotice
        {
            get
            {
                return isNotice;
            }
            set
            {
                isNotice = value;
            }
        }

        public long PrompNotiDelayed
        {
            get
            {
                return prompNotiDelayed;
            }
            set
            {
                prompNotiDelayed = value;
            }
        }

        public string PromptNotistyle
        {
            get
            {
                return promptNotistyle;
            }
            set
            {
                promptNotistyle = value;
            }
        }

        public string GscURL
        {
            get
            {
                return gscURL;
            }
            set
            {
                gscURL = value;
            }
        }

        public string StatisticsURL
        {
            get
            {
                return statisticsURL;
            }
            set
            {
                statisticsURL = value;
            }
        }

        public string LocaleID
        {
            get
            {
                return localeID;
            }
            set
            {
                localeID = value;
            }
        }

        public string DeviceGroupID
        {
            get
            {
                return deviceGroupID;
            }
            set
            {
                deviceGroupID = value;
            }
        }
       
        public string OpID
        {
            get
            {
                return opID;
            }
            set
            {
                opID = value;
            }
        }

        public string ChannelID
        {
            get
            {
                return channelID;
            }
            set
            {
                channelID = value;
            }
        }

        public string ServiceID
        {
            get
            {
                return serviceID;
            }
            set
            {
                serviceID = value;
            }
        }

        public string InitUrl
        {
            get
            {
                return initUrl;
            }
            set
            {
                initUrl = value;
            }
        }

        public string PrePrivacyUrl
        {
            get
            {
                return prePrivacyUrl;
            }
            set
            {
                prePrivacyUrl = value;
            }
        }

        public string CdnPathList
        {
            get
            {
                return cdnPathList;
            }
            set
            {
                cdnPathList = value;
            }
        }

        public string LTLoginFrontNoticeSwitch
        {
            get
            {
                return ltLoginFrontNoticeSwitch;
            }
            set
            {
                ltLoginFrontNoticeSwitch = value;
            }
        }

        public override string ToString()
        {
            // Concatenation turns null fields into empty text. A fresh instance prints
            // "{IsNotice=0, PrompNotiDelayed=0, PromptNotistyle=, ...}", with only
            // LTLoginFrontNoticeSwitch showing "1". The output follows property order, not
            // declaration order.
            return "{" +
                "IsNotice=" + IsNotice +
                ", PrompNotiDelayed=" + PrompNotiDelayed +
                ", PromptNotistyle=" + PromptNotistyle +
                ", GscURL=" + GscURL +
                ", StatisticsURL=" + StatisticsURL +
                ", LocaleID=" + LocaleID +
                ", DeviceGroupID=" + DeviceGroupID +
                ", OpID=" + OpID +
                ", ChannelID=" + ChannelID +
                ", ServiceID=" + ServiceID +
                ", InitUrl=" + InitUrl +
                ", PrePrivacyUrl=" + PrePrivacyUrl +
                ", CdnPathList=" + CdnPathList +
                ", LTLoginFrontNoticeSwitch=" + LTLoginFrontNoticeSwitch +
                 "}";
        }
    }
}
