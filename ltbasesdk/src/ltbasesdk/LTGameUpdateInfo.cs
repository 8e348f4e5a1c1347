/*
 * Describes an available game update parsed from server JSON. praseToUpdateInfo reads the update
 * type from "code", then the URL, file size, description and version name. It turns a non-forced
 * update into "no update" when the version equals the one returned by
 * UpdateManager.getNotToastVersion. The other members are plain getters and setters.
 */
using System;
using LitJson;

namespace ltbasesdk
{
public class LTGameUpdateInfo
{
    /// <summary>
    /// Update types: 1 forced, 2 optional, 3 none.
    /// </summary>
    public const int LT_UpdateInfo_TYPE_Force = 1;
	public const int LT_UpdateInfo_TYPE_NotMandatory = 2;
	public const int LT_UpdateInfo_TYPE_Not = 3;
		
	/// <summary>
	/// Defaults to "none", which a failed parse of "code" leaves in place.
	/// </summary>
	private int updateType = LT_UpdateInfo_TYPE_Not;
	private string updateUrl;
	private string htmlData;
	private string newVersionName;
	private string newVersionCode;
	private string fileSize;

	public int getUpdateType() {
		return updateType;
	}
	
	public void setUpdateType(int updateType) {
		this.updateType = updateType;
	}


	public string getUpdateUrl() {
		return updateUrl;
	}

	public void setUpdateUrl(string updateUrl) {
		this.updateUrl = updateUrl;
	}

	public string getHtmlData() {
		return htmlData;
	}

	public void setHtmlData(string htmlData) {
		this.htmlData = htmlData;
	}
	
	public string getNewVersionName() {
		return newVersionName;
	}

	public void setNewVersionName(string newVersionName) {
		this.newVersionName = newVersionName;
	}

	public string getNewVersionCode() {
		return newVersionCode;
	}

	public void setNewVersionCode(string newVersionCode) {
		this.newVersionCode = newVersionCode;
	}

	public string getFileSize() {
		return fileSize;
	}

	public void setFileSize(string fileSize) {
		this.fileSize = fileSize;
	}
	
	
	public static LTGameUpdateInfo praseToUpdateInfo(JsonData jObject)
	{
		LTGameUpdateInfo gameUpdateInfo = new LTGameUpdateInfo();
		// Any exception is logged and the partly filled object is still returned. Fields read
		// before the failure keep their values, and later ones stay null.
		try
		{
			// "code" must be numeric text, e.g. "2"; a non-numeric value throws before any other
			// field is set.
			gameUpdateInfo.setUpdateType(int.Parse((string)jObject["code"]));
			gameUpdateInfo.setUpdateUrl((string)jObject["url"]);
			gameUpdateInfo.setFileSize(OBRARAUtils.getJsonString(jObject, "fileSize"));
			gameUpdateInfo.setHtmlData((string)jObject["description"]);
			gameUpdateInfo.setNewVersionName((string)jObject["version"]);
			string notToastVersion = UpdateManager.getNotToastVersion();
			// Example: code "2" with version "1.5", and a stored version of "1.5", gives type 3.
			// Code "1" stays forced even when the versions match.
			if(notToastVersion != null && notToastVersion.Equals(gameUpdateInfo.getNewVersionName()) && gameUpdateInfo.getUpdateType() != LT_UpdateInfo_TYPE_Force)
			{
				gameUpdateInfo.setUpdateType(LT_UpdateInfo_TYPE_Not);
			}
		}
		catch(JsonException e)
		{
			LTBaseSdkLog.Log(e.Message);
		}
		catch(Exception e)
		{
			LTBaseSdkLog.Log(e.Message);
		}

		return gameUpdateInfo;
	}

}
}
