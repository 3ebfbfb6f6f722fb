/*
 * Static checks on a server certificate: chain status, allowed key usages and host name. Each is
 * returned separately, for the caller to combine.
 */
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// サーバ証明書の検証の補助（チェーンのエラー、用途、ホスト名）
/// </summary>
public static class ChainValidationHelper
{
    // TLS サーバ認証の拡張キー用途
    private const string SERVER_AUTH_OID = "1.3.6.1.5.5.7.3.1";

    // チェーン構築で出たエラー
    public static SslPolicyErrors GetErrorsFromChain(X509Chain chain)
    {
        // Any status entry other than NoError reports a chain error; an empty status list counts
        // as no error.
        return chain.ChainStatus.Any(s => s.Status != X509ChainStatusFlags.NoError)
            ? SslPolicyErrors.RemoteCertificateChainErrors
            : SslPolicyErrors.None;
    }

    // サーバ証明書として使えるか（用途の拡張がある場合のみ調べる）
    public static bool CheckCertificateUsage(X509Certificate2 certificate)
    {
        // A certificate with neither extension passes. With a key usage extension it needs at
        // least one of the three listed usages, and with an enhanced key usage extension it must
        // list server authentication.
        foreach (var extension in certificate.Extensions)
        {
            var keyUsage = extension as X509KeyUsageExtension;
            if (keyUsage != null
                && (keyUsage.KeyUsages & (X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.KeyAgreement)) == 0)
            {
                return false;
            }
            var enhanced = extension as X509EnhancedKeyUsageExtension;
            if (enhanced != null && !enhanced.EnhancedKeyUsages.Cast<System.Security.Cryptography.Oid>().Any(o => o.Value == SERVER_AUTH_OID))
            {
                return false;
            }
        }
        return true;
    }

    // 証明書がホスト名に一致するか
    public static bool CheckServerIdentity(X509Certificate2 certificate, string host)
    {
        return certificate.MatchesHostname(host);
    }
}
