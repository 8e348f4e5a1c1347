/*
 * Opens a questionnaire: the question id, the role levels, the collector's user and role data and
 * any extra pairs go into a JSON object, which is DES-encrypted into the query string of a POST to
 * a URL built from the init data. openQuestion stores the request in fields inherited from
 * LTBaseNetWork and shows loading. Response parses the reply; on status "0" it opens data.url in
 * an ObraRaWebview. getQuestionUrl runs first, and an empty result stops the call before loading
 * is shown.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using LitJson;

namespace ltbasesdk
{
    /// <summary>
    /// Questionnaire: asks GSC (LTGAME_GSC_QUESTION_URL, query envelope like the notice calls) for
    /// the questionnaire link and opens it in a webview. The game gets no callback; a failure is
    /// only logged.
    /// </summary>
    public class LTBaseQuestion : LTBaseNetWork
    {
        public void openQuestion(string questionId, string roleLv, string roleVipLv, Dictionary<string, string> value)
        {
            LTBaseSdkLog.Log("LTBaseQuestion openQuestion questionId = " + questionId);
            try
            {
                string url = getQuestionUrl();
                // An empty url here means there is no init data, no GscFrontUrl, or no "://" in
                // it; the call returns before loading is shown.
                if (OBRARAUtils.isEmpty(url))
                {
                    LTBaseSdkLog.Log("LTBaseQuestion no gsc url");
                    return;
                }
                LTBaseDataCollector collector = LTBaseDataCollector.GetInstance();
                JsonData json = new JsonData();
                json["questionId"] = OBRARAUtils.getNotNull(questionId);
                // Missing user or role info passes null to getNotNull, so these keys are written
                // whatever the login state.
                json["userId"] = OBRARAUtils.getNotNull(collector.UserInfo == null ? null : collector.UserInfo.UserID);
                json["roleId"] = OBRARAUtils.getNotNull(collector.RoleInfo == null ? null : collector.RoleInfo.RoleId);
                json["serverId"] = OBRARAUtils.getNotNull(collector.RoleInfo == null ? null : collector.RoleInfo.GameServerId);
                json["roleLevel"] = OBRARAUtils.getNotNull(roleLv);
                json["roleVipLevel"] = OBRARAUtils.getNotNull(roleVipLv);
                if (value != null)
                {
                    // Extra pairs are written after the fixed keys, so a caller key such as
                    // "roleId" replaces the collector's value.
                    foreach (KeyValuePair<string, string> pair in value)
                    {
                        json[pair.Key] = OBRARAUtils.getNotNull(pair.Value);
                    }
                }
                // Loading starts only after the JSON is built; any later exception reaches the
                // catch, which hides it again.
                collector.startloading();
                requestUrl = url;
                // The cipher text is upper-case hex, so it needs no escaping in the query, and the
                // request is sent with no body set here.
                string secretStr = LTBaseSdkDes.LTBASE_Encrypt(json.ToJson());
                request = new HTTPRequest(new Uri(requestUrl + "?secretStr=" + secretStr), HTTPMethods.Post, false, true, OnRequestFinished);
                request.SetHeaderList(collector.getNetHeader());
                request.Send();
            }
            catch (Exception e)
            {
                LTBaseDataCollector.GetInstance().hideloading();
                LTBaseSdkLog.LogError("LTBaseQuestion openQuestion fail: " + e.Message);
            }
        }

        protected override bool Response(string res)
        {
            // Loading is hidden before parsing, so it closes for a good, bad or empty reply alike.
            LTBaseDataCollector.GetInstance().hideloading();
            string url = null;
            try
            {
                if (!OBRARAUtils.isEmpty(res))
                {
                    JsonData response = JsonMapper.ToObject(res);
                    // Only status "0" reads data.url; a status that is not a JSON string makes the
                    // cast throw into the catch, leaving url null.
                    if ("0".Equals((string)response["status"]))
                    {
                        url = (string)response["data"]["url"];
                    }
                    else
                    {
                        LTBaseSdkLog.Log("LTBaseQuestion status = " + response["status"] + " desc = " + response["desc"]);
                    }
                }
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log("LTBaseQuestion Response parse fail: " + e.Message);
            }
            // An empty body, a parse error, a non-"0" status and a missing url all end here with
            // false.
            if (OBRARAUtils.isEmpty(url))
            {
                LTBaseSdkLog.Log("LTBaseQuestion no questionnaire link, response = " + res);
                return false;
            }
            new ObraRaWebview().showWebView(url, null);
            return true;
        }

        /// <summary>
        /// scheme://host[:port] of GscFrontUrl plus the question path, as the notice calls build it.
        /// </summary>
        private string getQuestionUrl()
        {
            LTInitDataInfo initData = LTBaseDataCollector.GetInstance().InitDataInfo;
            string gscFrontUrl = initData == null ? null : initData.GscFrontUrl;
            if (OBRARAUtils.isEmpty(gscFrontUrl))
            {
                return "";
            }
            int schemeEnd = gscFrontUrl.IndexOf("://");
            if (schemeEnd < 0)
            {
                return "";
            }
            int slashIndex = gscFrontUrl.IndexOf("/", schemeEnd + 3);
            string host = slashIndex < 0 ? gscFrontUrl : gscFrontUrl.Substring(0, slashIndex);
            return host + LTBaseConstant.LTGAME_GSC_QUESTION_URL;
        }
    }
}
