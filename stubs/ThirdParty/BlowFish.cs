// Stand-in for the BlowFishCS library (BlowFishCS.BlowFish), which no registry serves: Blowfish
// in CBC mode from the served BouncyCastle. The key is given as hex text. Encrypt_CBC takes ASCII
// text, pads it with zero bytes to whole 8-byte blocks and gives the random IV followed by the
// cipher text, both as lower-case hex.
using System;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Utilities.Encoders;

namespace BlowFishCS
{
    public class BlowFish
    {
        private readonly KeyParameter key;

        /// <summary>
        /// Throws ArgumentException for a key outside 4 to 56 bytes, such as an empty one.
        /// </summary>
        public BlowFish(string hexKey)
        {
            key = new KeyParameter(Hex.Decode(hexKey));
            new BlowfishEngine().Init(true, key);
        }

        public string Encrypt_CBC(string pt)
        {
            byte[] iv = new byte[8];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(iv);
            }
            byte[] data = Encoding.ASCII.GetBytes(pt);
            Array.Resize(ref data, (data.Length + 7) / 8 * 8);

            var cbc = new CbcBlockCipher(new BlowfishEngine());
            cbc.Init(true, new ParametersWithIV(key, iv));
            for (int i = 0; i < data.Length; i += 8)
            {
                cbc.ProcessBlock(data, i, data, i);
            }
            return Hex.ToHexString(iv) + Hex.ToHexString(data);
        }
    }
}
