/*
 * Defines a serializable result envelope with "code" and "message" keys; Success and Failure build
 * a new instance on every access (codes 200 and 0), so setting Message on one never changes
 * another.
 */
using System;
using System.Runtime.Serialization;

namespace garriTra.Client.Shared
{
    /// <summary>
    /// 通用返回值
    /// </summary>
    [DataContract]
    public class ResponseContract
    {
        /// <summary>
        ///  发生异常时返回0,其它返回业务代码
        /// </summary>
        [DataMember(Name = "code")]
        public Int32 Code { get; set; }
        /// <summary>
        /// Neither factory sets this, so it stays null until a caller assigns it.
        /// </summary>
        [DataMember(Name = "message")]
        public String Message { get; set; }
        /// <summary>
        /// 成功时返回
        /// </summary>
        public static ResponseContract Success => new ResponseContract() { Code = 200 };
        /// <summary>
        /// 发生异常或失败时返回
        /// </summary>
        public static ResponseContract Failure => new ResponseContract() { Code = 0 };
    }
}
