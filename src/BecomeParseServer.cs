using UnityEngine;
using Parse;

/// <summary>
/// The player's three cloud records (filled by DataManager.LoadUserData for cloud logins, null
/// otherwise) and their upload.
/// </summary>
public class BecomeParseServer : Singleton<BecomeParseServer>
{
	public ParseObject mSaveUserData;			// 상시 저장
	public ParseObject mSaveUserListData1;		// 데이터 리스트 1
	public ParseObject mSaveUserListData2;		// 데이터 리스트 2

	// A record is null until LoadUserData has filled it (a new player's first setters), so there is
	// nothing to save yet.
	public void SaveData(ParseObject saveObject)
	{
		if (saveObject == null)
		{
			return;
		}
		saveObject.SaveAsync().ContinueWith(task =>
		{
			if (task.IsFaulted)
			{
				Debug.LogError(string.Format("Parse save failed ({0}): {1}", saveObject.ClassName, task.Exception.GetBaseException().Message));
			}
		}, System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);
	}
}
