using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace ltbasesdk
{
    public class LTOfficialPayQQPay { public void Pay(JsonData data, ObraRaWebview webview) { } }
}
