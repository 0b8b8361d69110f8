// Stand-in for the EdgeHub service's certificate authority: it signs a device's certificate
// signing request (PKCS #10, PEM) with the service's own CA key, made at start (BouncyCastle, from
// the served package BouncyCastle.Cryptography).
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace EdgeHubSim
{
    static class X509
    {
        private static readonly SecureRandom s_random = new SecureRandom();
        private static readonly X509Name s_caName = new X509Name("CN=EdgeHub CA, O=EdgeHub");
        private static readonly Lazy<AsymmetricCipherKeyPair> s_caKey = new Lazy<AsymmetricCipherKeyPair>(NewKey);
        private static readonly Lazy<X509Certificate> s_ca = new Lazy<X509Certificate>(() => Issue(s_caName, s_caKey.Value.Public, 3650));

        private static AsymmetricCipherKeyPair NewKey()
        {
            RsaKeyPairGenerator gen = new RsaKeyPairGenerator();
            gen.Init(new KeyGenerationParameters(s_random, 2048));
            return gen.GenerateKeyPair();
        }

        private static X509Certificate Issue(X509Name subject, AsymmetricKeyParameter key, int days)
        {
            X509V3CertificateGenerator cert = new X509V3CertificateGenerator();
            cert.SetSerialNumber(BigInteger.ProbablePrime(64, s_random));
            cert.SetIssuerDN(s_caName);
            cert.SetSubjectDN(subject);
            cert.SetNotBefore(DateTime.UtcNow.AddMinutes(-5));
            cert.SetNotAfter(DateTime.UtcNow.AddDays(days));
            cert.SetPublicKey(key);
            return cert.Generate(new Asn1SignatureFactory("SHA256WITHRSA", s_caKey.Value.Private, s_random));
        }

        private static string Base64Pem(string label, byte[] der)
        {
            string b64 = Convert.ToBase64String(der);
            string pem = "-----BEGIN " + label + "-----\n" + string.Concat(Enumerable.Range(0, (b64.Length + 63) / 64)
                .Select(i => b64.Substring(i * 64, Math.Min(64, b64.Length - i * 64)) + "\n")) + "-----END " + label + "-----\n";
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(pem));
        }

        /// <summary>The x509 part of a credential for a request (base64 of its PEM); status 0 when it does not verify.</summary>
        public static JObject Sign(string csrBase64Pem)
        {
            try
            {
                string pem = Encoding.UTF8.GetString(Convert.FromBase64String(csrBase64Pem));
                byte[] der = Convert.FromBase64String(string.Concat(pem.Split('\n').Where(l => !l.StartsWith("-----")).Select(l => l.Trim())));
                Pkcs10CertificationRequest csr = new Pkcs10CertificationRequest(der);
                if (!csr.Verify())
                    return new JObject { { "status", 0 } };
                X509Certificate cert = Issue(csr.GetCertificationRequestInfo().Subject, csr.GetPublicKey(), 365);
                Program.Log("x509: certificate for " + cert.SubjectDN + ", serial " + cert.SerialNumber.ToString(16));
                return new JObject { { "status", 1 }, { "ca", Base64Pem("CERTIFICATE", s_ca.Value.GetEncoded()) },
                    { "mqttCert", Base64Pem("CERTIFICATE", cert.GetEncoded()) }, { "mqttCertSerial", cert.SerialNumber.ToString(16) },
                    { "expiresIn", 365L * 24 * 3600 } };
            }
            catch (Exception ex)
            {
                Program.Log("x509: request refused: " + ex.Message);
                return new JObject { { "status", 0 } };
            }
        }
    }
}
