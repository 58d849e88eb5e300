using System.Text;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using Xunit;

namespace CALRIVEX.control.GUI.FMPanel.Tests
{
    /// <summary>The AES of the face server's names and images, as the plug-in encrypts and decrypts them.</summary>
    public class CryptgraphyAESTests
    {
        private const string Key = "0123456789abcdef0123456789abcdef";

        [Fact]
        public void BytesCarryTheirIvSoTwoEncryptionsDifferButBothDecrypt()
        {
            byte[] plain = Encoding.UTF8.GetBytes("jpeg bytes");
            byte[] first = CryptgraphyAES.Encrypt(plain, Key);
            byte[] second = CryptgraphyAES.Encrypt(plain, Key);

            Assert.NotEqual(first, second);
            Assert.Equal(plain, CryptgraphyAES.Decrypt(first, Key));
            Assert.Equal(plain, CryptgraphyAES.Decrypt(second, Key));
        }
    }
}
