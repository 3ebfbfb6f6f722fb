/*
 * NSError holds the fields of a native-style error, and NSErrorIdentifier names a domain and code
 * pair that an error can be checked against. NSError.Matches compares both parts. Identifiers
 * resolve their symbols through DomainConstant and CodeConstant, which return null and
 * CodeUndefined for every symbol.
 */
namespace Miladex.Bfb
{
    public struct NSError
    {
        public string Domain;

        public int Code;

        public string Description;

        public string FailureReason;

        public string RecoverySuggestion;

        public bool Matches(string domain, int code)
        {
            // Compares strings by value; a null Domain matches only a null domain.
            return (Domain == domain) && (Code == code);
        }

        public bool Matches(NSErrorIdentifier id)
        {
            return Matches(id.Domain, id.Code);
        }

        public override string ToString()
        {
            // Example: domain "D", code 2 and description "x" give Error Domain=D Code=2 "x", and
            // the optional parts are appended only when they are not null.
            string str = string.Format("Error Domain={0} Code={1} \"{2}\"", Domain, Code, Description);
            if (FailureReason != null)
            {
                str += string.Format(" failureReason = \"{0}\"", FailureReason);
            }
            if (RecoverySuggestion != null)
            {
                str += string.Format(" recoverySuggestion = \"{0}\"", RecoverySuggestion);
            }
            return str;
        }
    }

    public class NSErrorIdentifier
    {
        public const int CodeUndefined = -1;

        public string Domain { get; private set; }

        public int Code { get; private set; }

        protected NSErrorIdentifier(string domainSymbol, string codeSymbol)
        {
            Domain = DomainConstant(domainSymbol);
            Code = CodeConstant(codeSymbol);
        }

        /// <summary>
        /// Returns null for every symbol, so each identifier's Domain is null.
        /// </summary>
        private static string DomainConstant(string symbol)
        {
            return null;
        }

        private static int CodeConstant(string symbol)
        {
            // Returns CodeUndefined, which is -1, for every symbol.
            return CodeUndefined;
        }
    }
}
