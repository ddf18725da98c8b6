/// <summary>
/// Network constants. Every success code here is the server's success status
/// (NetWorkError.ErrorStatus.SUCCESS, 0), the value a response's result_code holds on success.
/// </summary>
public class NetworkDefine
{
	public const NetWorkError.ErrorStatus APIRESULT_CD_OK = NetWorkError.ErrorStatus.SUCCESS;

	public class ResultCode
	{
		public const NetWorkError.ErrorStatus SUCCESS = NetWorkError.ErrorStatus.SUCCESS;
		public const NetWorkError.ErrorStatus OK = NetWorkError.ErrorStatus.SUCCESS;
		public const NetWorkError.ErrorStatus Common_001_Success = NetWorkError.ErrorStatus.SUCCESS;
	}

	public class RESULT_CODE
	{
		public const NetWorkError.ErrorStatus SUCCESS = NetWorkError.ErrorStatus.SUCCESS;
	}

	public class COMMON_RESULT_CODE
	{
		public const NetWorkError.ErrorStatus OK = NetWorkError.ErrorStatus.SUCCESS;
	}

	public class HttpResultCode
	{
		public const NetWorkError.ErrorStatus OK = NetWorkError.ErrorStatus.SUCCESS;
	}

	public class RPCDataResponse
	{
		public class ResultCode
		{
			public const NetWorkError.ErrorStatus Success = NetWorkError.ErrorStatus.SUCCESS;
		}
	}

	/// <summary>
	/// Sent as the page of present/list: GET_LIST asks for the first page (pages count from 1).
	/// </summary>
	public enum PRESENT_DB_PROC_TYPE
	{
		GET_LIST = 1,
	}

	/// <summary>
	/// Sent as the tab of friend/list, whose reply holds every list at once.
	/// </summary>
	public enum FRIEND_TAB_LIST_REQ_TYPE
	{
		GET_LIST = 0,
	}

	/// <summary>
	/// Play world numbers (UserProfileData.m_PlayWorld starts at 1).
	/// </summary>
	public enum WORLD_TYPE
	{
		WORLD_1 = 1,
	}
}
