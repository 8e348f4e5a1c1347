/*
 * Holds one user's login values: LTBaseUnionCallBack fills it on login and account switch and then
 * copies its fields one by one into the JSON sent to the game. Each property is a plain get/set
 * over a private field, with no checks.
 */
namespace ltbasesdk{
public class LTGameUserData 
{


        /// <summary>
        /// Uid, Token, Channelid, Ext, Username, Nickname, Sex and Headimg start as empty strings,
        /// so reading one before it is assigned gives "" rather than null.
        /// </summary>
        private string uid="";
    public string Uid 
    {
        get 
        {
            return uid;
        }
        set 
        {
            uid = value; 
        }
    }


    private string token="";
    public string Token 
    {
        get 
        {
            return token;
        }
        set 
        {
            token = value; 
        }
    }


    private string channelid="";
    public string Channelid 
    {
        get 
        {
            return channelid;
        }
        set 
        {
            channelid = value; 
        }
    }


    private string ext="";
    public string Ext 
    {
        get 
        {
            return ext;
        }
        set 
        {
            ext = value; 
        }
    }

    private string username="";
    public string Username 
    {
        get 
        {
            return username;
        }
        set 
        {
            username = value; 
        }
    }

    private string nickname="";
    public string Nickname 
    {
        get 
        {
            return nickname;
        }
        set 
        {
            nickname = value; 
        }
    }

    private string sex="";
    public string Sex 
    {
        get 
        {
            return sex;
        }
        set 
        {
            sex = value; 
        }
    }


    private string headimg="";
    public string Headimg 
    {
        get 
        {
            return headimg;
        }
        set 
        {
            headimg = value; 
        }
    }


    /// <summary>
    /// Logintype and every field after it have no initializer and stay null until set; ReturnJson
    /// in particular stays null when no return JSON exists at login.
    /// </summary>
    private string logintype;
    public string Logintype 
    {
        get 
        {
            return logintype;
        }
        set 
        {
            logintype = value; 
        }
    }

    private string returnJson;
    public string ReturnJson 
    {
        get 
        {
            return returnJson;
        }
        set 
        {
            returnJson = value; 
        }
    }


    /// <summary>
    /// UserDeviceType, UserSnid and UserServiceId are filled from the collector's UserInfo, with a
    /// fallback for the service id, and are sent to the game as DeviceType, Snid and ServiceId.
    /// </summary>
    private string userDeviceType; 
    public string UserDeviceType 
    {
        get 
        {
            return userDeviceType;
        }
        set 
        {
            userDeviceType = value; 
        }
    }

    private string userSnid; 
    public string UserSnid 
    {
        get 
        {
            return userSnid;
        }
        set 
        {
            userSnid = value; 
        }
    }

    private string userServiceId; 
    public string UserServiceId 
    {
        get 
        {
            return userServiceId;
        }
        set 
        {
            userServiceId = value; 
        }
    }
}
}
