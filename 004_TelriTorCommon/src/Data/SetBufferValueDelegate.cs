/*
 * Delegate that receives a value together with an IColumnInfo.
 */
namespace TelriTor.Common.Data
{
    public delegate void SetBufferValueDelegate(object value, IColumnInfo colInfo);
}
