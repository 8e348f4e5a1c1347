namespace ltbasesdk {
    /// <summary> 错误码 </summary>
    public class LTBaseErrorCode {

        #region 基础错误码
        /// <summary> SDK出错 </summary>
        public const int SDK_Error = -1;

        /// <summary> SDK 接口地址错误 </summary>
        public const int SDK_Error_Url = -2;

        /// <summary> 当前账号出错(被删除，封号等) </summary>
        public const int ACCOUNT_Error = -3;

        /// <summary> SDK其他渠道充值出错 </summary>
        public const int Charging_Error = -4;

        /// <summary> 网络错误 </summary>
        public const int NetWorkError = -5;

        /// <summary> 当前帐号数据错误（通过该errcode可以重新调用SDK登录接口，进行登录）  </summary>
        public const int ACCOUNT_DataError = -6;
        #endregion

        #region sdk 业务错误码
        /// <summary> 初始化SDK失败 </summary>
        public const int Init_Fail = 0;


        /// <summary> 登录模块未初始化 </summary>
        public const int Login_InitFail = 9;

        /// <summary> 登录错误 </summary>
        public const int Login_Error = 10;

        /// <summary> 登录取消 </summary>
        public const int Login_Cancel = 11;

        /// <summary> 登录数据错误 </summary>
        public const int Login_ErrorData = 12;

        /// <summary> 登录校验失败 </summary>
        public const int Login_Verify = 13;

        /// <summary> 登录校验参数错误 </summary>
        public const int Login_Verify_Params_Error = 14;

        /// <summary> 获取系統賬號密碼異常 </summary>
        public const int Login_GetSystemUserNameError = 15;

        /// <summary> 隐士登录异常 </summary>
        public const int Login_ImplicitLogonError = 16;

        /// <summary> 第三方账号与机器已存在账号已绑定: 请使用第三方账号登录 </summary>
        public const int Login_Error_Other_account = 17;

        /// <summary> 登录状态错误 </summary>
        public const int Login_Error_StateFailure = 18;


        /// <summary> 注册错误 </summary>
        public const int Regist_Error = 20;

        /// <summary> 注册校验失败 </summary>
        public const int Regist_Verify = 21;

        /// <summary> 注册数据错误 </summary>
        public const int Regist_ErrorData = 22;


        /// <summary> 修改密码错误 </summary>
        public const int ChangePwd_Error = 30;

        /// <summary> 修改密码数据错误 </summary>
        public const int ChangePwd_ErrorData = 31;

        /// <summary> 修改密码校验失败 </summary>
        public const int ChangePwd_Verify = 32;

        /// <summary> 找回密码校验失败 </summary>
        public const int FindPwd_Verify = 33;


        /// <summary> 绑定错误 </summary>
        public const int BingUser_Error = 40;

        /// <summary> 绑定校验错误 </summary>
        public const int BingUser_Verify = 41;

        /// <summary> 绑定数据错误 </summary>
        public const int BingUser_ErrorData = 42;

        /// <summary> 用户数据错误 </summary>
        public const int User_ErrorData = 43;

        /// <summary> 充值接口参数错误 </summary>
        public const int Charging_Params_Error = 100;

        /// <summary> 充值成功 </summary>
        public const int Charging_Success = 101;

        /// <summary> 充值失败 </summary>
        public const int Charging_Fail = 102;

        /// <summary> 充值取消 </summary>
        public const int Charging_Cancel = 103;

        /// <summary> 订单查询成功 </summary>
        public const int Order_Success = 104;

        /// <summary> 订单查询失败 </summary>
        public const int Order_Fail = 105;

        /// <summary> 参数解析失败 </summary>
        public const int PraseData_Error = 106;

        /// <summary> 充值类型限制</summary>
        public const int ChargType_Disable = 107;

        /// <summary> 兑换码错误 </summary>
        public const int GiftExchange_GiftCode = 111;
        /// <summary> 兑换码URL错误 </summary>
        public const int GiftExchange_URL = 112;

        /// <summary> 请求礼包兑换数据错误 </summary>
        public const int GiftExchange_Data = 113;

        /// <summary> 切换服务接口参数错误  </summary>
        public const int PbList_Params_Error = 200;

        /// <summary> 网页出错 </summary>
        public const int Gw_Webview_Error = 300;

        /// <summary> 绑定帐号手机错误 </summary>
        public const int Account_Error_bindphone = 401;

        /// <summary> 取消激活帐号错误 </summary>
        public const int Acount_Error_CancelActivtion = 402;

        //// 获取游戏包列表错误 
        public const int CDNPATHLIST_Error = 501;

        /// <summary> 推送注册ID成功 </summary>
        public const int PUSH_Success = 601;

        /// <summary> 推送注册ID错误 </summary>
        public const int PUSH_Error = 602;
        #endregion
    }

    /// <summary> 参数类 </summary>
    #region 参数类
    public class LTBaseParam {

        /// <summary> 游戏公告类型-登录公告 </summary>
        public const int GAME_NOTICE_TYPE_LOGIN = 0;

        /// <summary> 游戏公告类型-活动公告 </summary>
        public const int GAME_NOTICE_TYPE_ACTIVITY = 1;

        /// <summary> 打开登录公告 </summary>
        public const int LTBASESDK_LOGIN_NOTICE_TYPE_USER = 1;

        /// <summary> 打开SDK登录公告 </summary>
        public const int LTBASESDK_LOGIN_NOTICE_TYPE_SDK = 0;

        /// <summary> 打开游戏登录公告，登录界面点击公告按钮 </summary>
        public const int LTBASESDK_GAME_NOTICE_TYPE_SDK = 2;

        /// <summary> 游戏流程事件-事件：0、游戏启动 1、开始游戏更新 2、游戏更新结束 3、进入选服界面 4、离开选择服界面 5、进入游戏游走 6、退出游戏游走 </summary>
        public const int GAME_PROCESS_EVENT_TYPE_LAUNCH = 0;
        /// <summary>
        /// Update start (1) and update end (2) form a pair, so a flow that reports 1 is expected to
        /// report 2 once the update finishes. These values follow the numbering in the summary
        /// above the launch event (0 to 6). Keep that list and these constants in step when a value
        /// changes.
        /// </summary>
        public const int GAME_PROCESS_EVENT_TYPE_UPDATE_START = 1;
        /// <summary>
        /// This is a const int, so the C# compiler copies its value into every caller at build
        /// time. If the number changes, every assembly that reads it must be rebuilt, or it will
        /// keep sending the old value.
        /// </summary>
        public const int GAME_PROCESS_EVENT_TYPE_UPDATE_END = 2;
        /// <summary>
        /// Entering (3) and leaving (4) the server-select screen are separate codes, not a toggle.
        /// Each transition is reported on its own, and a leave with no matching enter still carries
        /// a valid code.
        /// </summary>
        public const int GAME_PROCESS_EVENT_TYPE_IN_SELECT_SERVERLIST = 3;
        /// <summary>
        /// The same integers are reused by other tables in this class. For example, 4 here also
        /// means GAME_VERIFICATION_NO_GEETEST and CODE_PTT_UPLOAD_FAIL. A bare number therefore
        /// only has meaning alongside the call or callback it came with.
        /// </summary>
        public const int GAME_PROCESS_EVENT_TYPE_OUT_SELECT_SERVERLIST = 4;
        /// <summary>
        /// In-game (5) and out-of-game (6) close the sequence at 6. A new flow event should take
        /// the next free number, 7, rather than reuse or reorder an existing one, because callers
        /// hold the numbers, not the names.
        /// </summary>
        public const int GAME_PROCESS_EVENT_TYPE_IN_ACTION = 5;
        /// <summary>
        /// This is the highest value in the sequence. Any code that range-checks flow events
        /// against 0..6 must be widened if a new event is added after this one.
        /// </summary>
        public const int GAME_PROCESS_EVENT_TYPE_OUT_ACTION = 6;

        /// <summary> 极验验证编码-极验验证失败 </summary>
        public const int GAME_VERIFICATION_FAIL = 1;

        /// <summary> 极验验证编码-极验验证被取消 </summary>
        public const int GAME_VERIFICATION_CANCEL = 2;

        /// <summary> 极验验证编码-极验验证异常错误 </summary>
        public const int GAME_VERIFICATION_ERRORE = 3;

        /// <summary> 极验验证提示，没有初始化极验验证 </summary>
        public const int GAME_VERIFICATION_NO_GEETEST = 4;

        /// <summary> 语音消息：录音成功 </summary>
        public const int CODE_PTT_RECORD_SUCCESS = 1;

        /// <summary> 语音消息：录音失败 </summary>
        public const int CODE_PTT_RECORD_FAIL = 2;

        /// <summary> 语音消息：上传成功 </summary>
        public const int CODE_PTT_UPLOAD_SUCCESS = 3;

        /// <summary> 语音消息：上传失败 </summary>
        public const int CODE_PTT_UPLOAD_FAIL = 4;

        /// <summary> 语音消息：下载成功 </summary>
        public const int CODE_PTT_DOWNLOAD_SUCCESS = 5;

        /// <summary> 语音消息：下载失败 </summary>
        public const int CODE_PTT_DOWNLOAD_FAIL = 6;

        /// <summary> 语音消息：播放成功 </summary>
        public const int CODE_PTT_PLAY_SUCCESS = 7;

        /// <summary> 语音消息：播放失败 </summary>
        public const int CODE_PTT_PLAY_FAIL = 8;

        /// <summary> 语音消息：流式转换成功 </summary>
        public const int CODE_PTT_STREAMINGRECOGNITION_SUCCESS = 11;

        /// <summary> 语音消息：流式转换失败 </summary>
        public const int CODE_PTT_STREAMINGRECOGNITION_FAIL = 12;

        /// <summary> 语音消息：文件转换成功 </summary>
        public const int CODE_PTT_SPEECH2TEXT_SUCCESS = 13;

        /// <summary> 语音消息：文件转换失败 </summary>
        public const int CODE_PTT_SPEECH2TEXT_FAIL = 14;

        /// <summary> 语音实时聊天：进入房间成功 </summary>
        public const int CODE_ROOM_ENTERROOM_SUCCESS = 20;

        /// <summary> 语音实时聊天：进入房间失败 </summary>
        public const int CODE_ROOM_ENTERROOM_FAIL = 21;

        /// <summary> 语音实时聊天：退出房间成功  </summary>
        public const int CODE_ROOM_EXITROOM_SUCCESS = 22;

        /// <summary> 语音实时聊天：改变音质成功；请求进入房间  </summary>
        public const int CODE_ROOM_CHANGEROOMTYPE_ENTERROOM = 23;

        /// <summary> 语音实时聊天：改变音质成功；开始退出房间  </summary>
        public const int CODE_ROOM_CHANGEROOMTYPE_START = 24;

        /// <summary> 语音实时聊天：改变音质成功；退出房间成功  </summary>
        public const int CODE_ROOM_CHANGEROOMTYPE_COMPLETE = 25;

        /// <summary> 语音实时聊天：发送改变音质请求  </summary>
        public const int CODE_ROOM_CHANGEROOMTYPE_REQUEST = 26;

        /// <summary> 语音实时聊天：房间用户进入 </summary>
        public const int CODE_ROOM_USERROOM_ENTER = 27;

        /// <summary> 语音实时聊天：房间用户退出 </summary>
        public const int CODE_ROOM_USERROOM_EXIT = 28;

        /// <summary> 语音实时聊天：房间用户状态-有讲话 </summary>
        public const int CODE_ROOM_USERROOM_HAS_AUDIO = 29;

        /// <summary> 语音实时聊天：房间用户状态-无讲话 </summary>
        public const int CODE_ROOM_USERROOM_NO_AUDIO = 30;

        /// <summary> 语音实时聊天：房间通话质量 </summary>
        public const int CODE_ROOM_QUALITY = 31;

        /// <summary> 语音实时聊天：客户端与服务器断开连接 </summary>
        public const int CODE_ROOM_DISCONNECT = 32;

        /// <summary> 语音实时聊天：房间类型-流畅模式 </summary>
        public const int CODE_ROOM_TYPE_FLUENCY = 1;

        /// <summary> 语音实时聊天：房间类型-标准模式 </summary>
        public const int CODE_ROOM_TYPE_STANDARD = 2;

        /// <summary> 语音实时聊天：房间类型-高品质模式 </summary>
        public const int CODE_ROOM_TYPE_HIGHQUALITY = 3;

        /// <summary> 语音类型：原音 </summary>
        public const int LTGame_VOICE_TYPE_ORIGINAL_SOUND = 0;

        /// <summary> 语音类型：萝莉 </summary>
        public const int LTGame_VOICE_TYPE_LOLITA = 1;

        /// <summary> 语音类型：大叔 </summary>
        public const int LTGame_VOICE_TYPE_UNCLE = 2;

        /// <summary> 语音类型：空灵 </summary>
        public const int LTGame_VOICE_TYPE_INTANGIBLE = 3;

        /// <summary> 语音类型：死肥仔 </summary>
        public const int LTGame_VOICE_TYPE_DEAD_FATBOY = 4;

        /// <summary> 语音类型：重金属 </summary>
        public const int LTGame_VOICE_TYPE_HEAVY_MENTAL = 5;

        /// <summary> 语音类型：方言 </summary>
        public const int LTGame_VOICE_TYPE_DIALECT = 6;

        /// <summary> 语音类型：感冒 </summary>
        public const int LTGame_VOICE_TYPE_INFLUENZA = 7;

        /// <summary> 语音类型：困兽 </summary>
        public const int LTGame_VOICE_TYPE_CAGED_ANIMAL = 8;

        /// <summary> 语音类型：重机械 </summary>
        public const int LTGame_VOICE_TYPE_HEAVY_MACHINE = 9;

        /// <summary> 语音类型：强电流 </summary>
        public const int LTGame_VOICE_TYPE_STRONG_CURRENT = 10;

        /// <summary> 语音类型：小孩 </summary>
        public const int LTGame_VOICE_TYPE_KINDER_GARTEN = 11;

        /// <summary> 语音类型：黄 </summary>
        public const int LTGame_VOICE_TYPE_HUANG = 12;
    }
    #endregion

}
