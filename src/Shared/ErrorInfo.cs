/*
 * Pairs an eErrorCode with a message; the parameterless constructor keeps a placeholder message
 * until FillError replaces both fields.
 */
namespace Shared
{
	public class ErrorInfo
	{
		public	eErrorCode	error_code;
		public	string		error_msg = "did not allocate error info";
		
		public ErrorInfo()
		{

		}
		
		public ErrorInfo(eErrorCode code, string msg)
		{
			error_code	= code;
			error_msg	= msg;
		}

		public override string ToString()
		{
			// Shows the code twice, first as its number (D) and then as its enum name (G).
			return string.Format("code:{0:D} {1:G}, msg:{2}", error_code, error_code, error_msg);
		}
		public void FillError(eErrorCode _errorCode, string _errorMsg)
		{
			error_code = _errorCode;
			error_msg = _errorMsg;
		}
	}
}
