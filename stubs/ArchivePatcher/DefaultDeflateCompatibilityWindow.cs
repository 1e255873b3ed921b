// Stand-in for the Java archive-patcher library: the Java side of
// com.google.archivepatcher.shared.DefaultDeflateCompatibilityWindow. It deflates a corpus with every
// JreDeflateParameters on this machine and compares the digests with a baseline kept as data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using java.util.zip;

namespace com.google.archivepatcher.shared
{
    public class DefaultDeflateCompatibilityWindow
    {
        // SHA-256 (hex) of getCorpus() deflated with each JreDeflateParameters, in values() order. Made once by running
        // getSystemValues() on x86-64 under .NET 10 (System.IO.Compression's zlib) and kept as the reference.
        static readonly string[] BASELINE =
        {
            "c98c0203e1180f44692d54d78a4fc33d7f3edd25aed62b6b496eb9866da0a8b5",
            "71309544c1ce994eaa01f9b3317edc98268674aa14630597a952deac41cca131",
            "c98c0203e1180f44692d54d78a4fc33d7f3edd25aed62b6b496eb9866da0a8b5",
            "71309544c1ce994eaa01f9b3317edc98268674aa14630597a952deac41cca131",
            "de11536120248315e5b354351b9e4b79735b8db93737a522c8bae054c43f69c0",
            "816727c65c4393dbf246e741a50cc33038e2078a90ddd70335ef7418a745e7fa",
            "48423365ef4f1626c30cc8a8797001b361aabb9ed6b33137308c5206f8a1a1dd",
            "c9e867d7229b54fe41b9c32abeed11fe90de162eed57b7f478466c619db6abaf",
            "48423365ef4f1626c30cc8a8797001b361aabb9ed6b33137308c5206f8a1a1dd",
            "c9e867d7229b54fe41b9c32abeed11fe90de162eed57b7f478466c619db6abaf",
            "de11536120248315e5b354351b9e4b79735b8db93737a522c8bae054c43f69c0",
            "816727c65c4393dbf246e741a50cc33038e2078a90ddd70335ef7418a745e7fa",
            "977f6396079323dd0371fa232321d7631e67868f14477c31b40b0664aed74d29",
            "3f0337b2d263f07eef9dd4d0071b2516ff1191b5d5f2b9ba03632ef3cedfafd8",
            "977f6396079323dd0371fa232321d7631e67868f14477c31b40b0664aed74d29",
            "3f0337b2d263f07eef9dd4d0071b2516ff1191b5d5f2b9ba03632ef3cedfafd8",
            "de11536120248315e5b354351b9e4b79735b8db93737a522c8bae054c43f69c0",
            "816727c65c4393dbf246e741a50cc33038e2078a90ddd70335ef7418a745e7fa",
            "23f3772682ee71d1e7f63abcefe68cca1d074055e9fac8764554d596660417b6",
            "1d5525f815ed8b5db1c7e4851cfa1dcb91279934c5933fe58013b3a11957e347",
            "23f3772682ee71d1e7f63abcefe68cca1d074055e9fac8764554d596660417b6",
            "1d5525f815ed8b5db1c7e4851cfa1dcb91279934c5933fe58013b3a11957e347",
            "de11536120248315e5b354351b9e4b79735b8db93737a522c8bae054c43f69c0",
            "816727c65c4393dbf246e741a50cc33038e2078a90ddd70335ef7418a745e7fa",
            "208d868f489b1fc48f2bf9dadec77550a5c38ae5d6a6e60b18af052f968d09dd",
            "b00de8b753eaacb826c4813149554b5d6aaac2dbe60391a49b4740c88ff11ae3",
            "208d868f489b1fc48f2bf9dadec77550a5c38ae5d6a6e60b18af052f968d09dd",
            "b00de8b753eaacb826c4813149554b5d6aaac2dbe60391a49b4740c88ff11ae3",
            "de11536120248315e5b354351b9e4b79735b8db93737a522c8bae054c43f69c0",
            "816727c65c4393dbf246e741a50cc33038e2078a90ddd70335ef7418a745e7fa",
            "2d621e5c52e8ccac10c26978305e54d0730cac25f8aee6339637e06dd9b35995",
            "965b4a0b2a47255118d0bdb4fb5c53b685d0bfe787b83dc1ae42b5ce9f4ba9f7",
            "2d621e5c52e8ccac10c26978305e54d0730cac25f8aee6339637e06dd9b35995",
            "965b4a0b2a47255118d0bdb4fb5c53b685d0bfe787b83dc1ae42b5ce9f4ba9f7",
            "de11536120248315e5b354351b9e4b79735b8db93737a522c8bae054c43f69c0",
            "816727c65c4393dbf246e741a50cc33038e2078a90ddd70335ef7418a745e7fa",
            "4b6f2a6993468df203cf8217e25268800f096334860a265299a38666c4e72c65",
            "00d1e56129e49cd52ce18ccb38a7d6a01e09021ad9001422ee48598379cb4ca9",
            "ad61aac1e0ceab3a45e31afdfbdca81d50e45581a95e78c01a523985cbf6bfa3",
            "940fb287affa10d047df304d7f70bae6a757037187b50860ca1226f928ecb374",
            "de11536120248315e5b354351b9e4b79735b8db93737a522c8bae054c43f69c0",
            "816727c65c4393dbf246e741a50cc33038e2078a90ddd70335ef7418a745e7fa",
            "5970472027aa4d12d6dbebd193137650f1d84821516ed129f8996e702fa22cc1",
            "17475dc4a727e95d054b6c9e6aed66f68edaafe5aa7e5e1c8084ab56c8b0f7d8",
            "a5c10df2ada1e92fb8dde6d533431a4f85405fef038053aadee5ccf47c2f4bd6",
            "d1e5ea270f4bb3a8a87286963d5ffd7b794b0291190854986d15ff28289e9890",
            "de11536120248315e5b354351b9e4b79735b8db93737a522c8bae054c43f69c0",
            "816727c65c4393dbf246e741a50cc33038e2078a90ddd70335ef7418a745e7fa",
            "7e4b7a08141604139dd0ef94db05d068e78fd6dca487edee61ca025576843ba5",
            "faf5deeccc4b4bbfe8e878ced25cd69325c1fa9e6da9596e790cda87d95ff8e2",
            "a5c10df2ada1e92fb8dde6d533431a4f85405fef038053aadee5ccf47c2f4bd6",
            "d1e5ea270f4bb3a8a87286963d5ffd7b794b0291190854986d15ff28289e9890",
            "de11536120248315e5b354351b9e4b79735b8db93737a522c8bae054c43f69c0",
            "816727c65c4393dbf246e741a50cc33038e2078a90ddd70335ef7418a745e7fa"
        };

        // Text of words, punctuation and numbers, so that deflate finds literals and matches of many lengths.
        public byte[] getCorpus()
        {
            var words = "archive patch delta deflate inflate stream entry offset length the of and to a in compressed".Split(' ');
            var text = new StringBuilder();
            for (var i = 0; i < 2000; i++)
            {
                text.Append(words[i * 7 % words.Length]);
                text.Append(i % 11 == 0 ? ".\n" : i % 3 == 0 ? ", " : " ");
                if (i % 5 == 0)
                    text.Append(i * 37 % 1000);
            }
            return Encoding.ASCII.GetBytes(text.ToString());
        }

        public IDictionary<JreDeflateParameters, string> getBaselineValues()
            => JreDeflateParameters.values().Zip(BASELINE).ToDictionary(e => e.First, e => e.Second);

        public IDictionary<JreDeflateParameters, string> getSystemValues()
        {
            var corpus = getCorpus();
            return JreDeflateParameters.values().ToDictionary(p => p, p => Digest(corpus, p));
        }

        // The parameters whose deflated corpus differs here from the baseline, with this machine's digest.
        public IDictionary<JreDeflateParameters, string> getIncompatibleValues()
        {
            var baseline = getBaselineValues();
            return getSystemValues().Where(e => baseline[e.Key] != e.Value).ToDictionary(e => e.Key, e => e.Value);
        }

        public bool isCompatible() => getIncompatibleValues().Count == 0;

        static string Digest(byte[] corpus, JreDeflateParameters parameters)
        {
            var deflater = new Deflater(parameters.level, parameters.nowrap);
            deflater.setStrategy(parameters.strategy);
            var deflated = new MemoryStream();
            using (var deflating = deflater.deflate(deflated))
                deflating.Write(corpus);
            deflater.end();
            return Convert.ToHexStringLower(SHA256.HashData(deflated.ToArray()));
        }
    }
}
