using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace ltbasesdk
{
    public class LTBase_FacebookLogin { public void setLoginListener(LTBaseOtherLoginListener l) { } public void StartLogin() { } }
}
