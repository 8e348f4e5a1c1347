/*
 * Holds the floating view's settings: one bool, IsUseFloatView, and thirteen string values, each
 * stored through a plain get/set property with no checks. The placement values (leftOrRight,
 * margin, topSize, spacing, viewOrientation) are kept as text, so any caller that needs numbers
 * must parse them. ToString lists all fourteen values in quotes on one line.
 */
namespace ltbasesdk
{
    public class LTInitFloatViewInfo
    {
        /// <summary>
        /// The only non-string field; it defaults to false until set.
        /// </summary>
        private bool isUseFloatView;
        private string userCenter;
        private string notice;
        private string switchAccount;
        private string logout;
        private string customer;
        private string forum;
        private string agreement;
        private string scan;
        /// <summary>
        /// Placement values are plain strings with no range or format check; a margin of "abc" is
        /// stored as given.
        /// </summary>
        private string leftOrRight;
        private string margin;
        private string topSize;
        private string spacing;
        private string viewOrientation;

        public bool IsUseFloatView
        {
            get
            {
                return isUseFloatView;
            }
            set
            {
                isUseFloatView = value;
            }
        }

        public string UserCenter
        {
            get
            {
                return userCenter;
            }
            set
            {
                userCenter = value;
            }
        }

        public string Notice
        {
            get
            {
                return notice;
            }
            set
            {
                notice = value;
            }
        }

        public string SwitchAccount
        {
            get
            {
                return switchAccount;
            }
            set
            {
                switchAccount = value;
            }
        }

        public string Logout
        {
            get
            {
                return logout;
            }
            set
            {
                logout = value;
            }
        }

        public string Customer
        {
            get
            {
                return customer;
            }
            set
            {
                customer = value;
            }
        }

        public string Forum
        {
            get
            {
                return forum;
            }
            set
            {
                forum = value;
            }
        }

        public string Agreement
        {
            get
            {
                return agreement;
            }
            set
            {
                agreement = value;
            }
        }

        public string Scan
        {
            get
            {
                return scan;
            }
            set
            {
                scan = value;
            }
        }

        public string LeftOrRight
        {
            get
            {
                return leftOrRight;
            }
            set
            {
                leftOrRight = value;
            }
        }

        public string Margin
        {
            get
            {
                return margin;
            }
            set
            {
                margin = value;
            }
        }

        public string TopSize
        {
            get
            {
                return topSize;
            }
            set
            {
                topSize = value;
            }
        }

        public string Spacing
        {
            get
            {
                return spacing;
            }
            set
            {
                spacing = value;
            }
        }

        public string ViewOrientation
        {
            get
            {
                return viewOrientation;
            }
            set
            {
                viewOrientation = value;
            }
        }

        public override string ToString()
        {
            // Each value is wrapped in single quotes by appending the char '\''. The bool prints
            // as 'True' or 'False', and a null string prints as ''. Output order differs from
            // declaration order: isUseFloatView comes after viewOrientation, and agreement and
            // scan come last. A fresh instance prints "LTInitFloatViewInfo{userCenter='', ...
            // isUseFloatView='False', agreement='', scan=''}".
            return "LTInitFloatViewInfo{" +
                    "userCenter='" + userCenter + '\'' +
                    ", notice='" + notice + '\'' +
                    ", switchAccount='" + switchAccount + '\'' +
                    ", logout='" + logout + '\'' +
                    ", customer='" + customer + '\'' +
                    ", forum='" + forum + '\'' +
                    ", leftOrRight='" + leftOrRight + '\'' +
                    ", margin='" + margin + '\'' +
                    ", topSize='" + topSize + '\'' +
                    ", spacing='" + spacing + '\'' +
                    ", viewOrientation='" + viewOrientation + '\'' +
                    ", isUseFloatView='" + isUseFloatView + '\'' +
                    ", agreement='" + agreement + '\'' +
                    ", scan='" + scan + '\'' +
                    '}';
        }
    }
}
