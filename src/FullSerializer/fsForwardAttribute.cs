using System;

namespace FullSerializer {
    /// <summary>
    /// Attribute for types that names the member their serialization is forwarded to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public sealed class fsForwardAttribute : Attribute {
        /// <summary>
        /// Name of the member that serialization is forwarded to, stored exactly as given.
        /// </summary>
        public string MemberName;

        public fsForwardAttribute(string memberName) {
            MemberName = memberName;
        }
    }
}
