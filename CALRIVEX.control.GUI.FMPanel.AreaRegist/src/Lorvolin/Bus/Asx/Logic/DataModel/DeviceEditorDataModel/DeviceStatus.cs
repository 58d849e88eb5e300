/*
 * Status codes stored as int. 0 means success, 1 means canceled, and 2 to 12 are distinct failures
 * such as network, authorization and model errors.
 */
namespace Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel
{
    /// <summary>
    /// 全エラーコードを格納したenum
    /// </summary>
    public enum DeviceStatus : int
    {
        OK = 0,

        Canceled = 1,

        ErrorUnknown = 2,

        ErrorNetSetIPAddress = 3,

        ErrorNetRegistUser = 4,

        ErrorNetTimeout = 5,

        ErrorNetAuthorization = 6,

        ErrorNetForbidden = 7,

        ErrorNetUrlNotFound = 8,

        ErrorRegistModelNotMatch = 9,

        ErrorModelNotSupport = 10,

        ErrorModelBadVersion = 11,

        ErrorNetAuthorizationType = 12,
    }
}
