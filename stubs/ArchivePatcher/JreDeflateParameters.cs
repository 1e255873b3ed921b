// Stand-in for the Java archive-patcher library: the Java side of com.google.archivepatcher.shared.JreDeflateParameters,
// the deflate settings (level 1-9, strategy 0-2, nowrap) a JRE deflater can be given, one constant per combination.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace com.google.archivepatcher.shared
{
    public sealed class JreDeflateParameters : java.lang.Enum
    {
        static readonly JreDeflateParameters[] VALUES = Create();

        public static readonly JreDeflateParameters
            LEVEL1_STRATEGY0_NOWRAP = of(1, 0, true),
            LEVEL1_STRATEGY0_WRAP = of(1, 0, false),
            LEVEL1_STRATEGY1_NOWRAP = of(1, 1, true),
            LEVEL1_STRATEGY1_WRAP = of(1, 1, false),
            LEVEL1_STRATEGY2_NOWRAP = of(1, 2, true),
            LEVEL1_STRATEGY2_WRAP = of(1, 2, false),
            LEVEL2_STRATEGY0_NOWRAP = of(2, 0, true),
            LEVEL2_STRATEGY0_WRAP = of(2, 0, false),
            LEVEL2_STRATEGY1_NOWRAP = of(2, 1, true),
            LEVEL2_STRATEGY1_WRAP = of(2, 1, false),
            LEVEL2_STRATEGY2_NOWRAP = of(2, 2, true),
            LEVEL2_STRATEGY2_WRAP = of(2, 2, false),
            LEVEL3_STRATEGY0_NOWRAP = of(3, 0, true),
            LEVEL3_STRATEGY0_WRAP = of(3, 0, false),
            LEVEL3_STRATEGY1_NOWRAP = of(3, 1, true),
            LEVEL3_STRATEGY1_WRAP = of(3, 1, false),
            LEVEL3_STRATEGY2_NOWRAP = of(3, 2, true),
            LEVEL3_STRATEGY2_WRAP = of(3, 2, false),
            LEVEL4_STRATEGY0_NOWRAP = of(4, 0, true),
            LEVEL4_STRATEGY0_WRAP = of(4, 0, false),
            LEVEL4_STRATEGY1_NOWRAP = of(4, 1, true),
            LEVEL4_STRATEGY1_WRAP = of(4, 1, false),
            LEVEL4_STRATEGY2_NOWRAP = of(4, 2, true),
            LEVEL4_STRATEGY2_WRAP = of(4, 2, false),
            LEVEL5_STRATEGY0_NOWRAP = of(5, 0, true),
            LEVEL5_STRATEGY0_WRAP = of(5, 0, false),
            LEVEL5_STRATEGY1_NOWRAP = of(5, 1, true),
            LEVEL5_STRATEGY1_WRAP = of(5, 1, false),
            LEVEL5_STRATEGY2_NOWRAP = of(5, 2, true),
            LEVEL5_STRATEGY2_WRAP = of(5, 2, false),
            LEVEL6_STRATEGY0_NOWRAP = of(6, 0, true),
            LEVEL6_STRATEGY0_WRAP = of(6, 0, false),
            LEVEL6_STRATEGY1_NOWRAP = of(6, 1, true),
            LEVEL6_STRATEGY1_WRAP = of(6, 1, false),
            LEVEL6_STRATEGY2_NOWRAP = of(6, 2, true),
            LEVEL6_STRATEGY2_WRAP = of(6, 2, false),
            LEVEL7_STRATEGY0_NOWRAP = of(7, 0, true),
            LEVEL7_STRATEGY0_WRAP = of(7, 0, false),
            LEVEL7_STRATEGY1_NOWRAP = of(7, 1, true),
            LEVEL7_STRATEGY1_WRAP = of(7, 1, false),
            LEVEL7_STRATEGY2_NOWRAP = of(7, 2, true),
            LEVEL7_STRATEGY2_WRAP = of(7, 2, false),
            LEVEL8_STRATEGY0_NOWRAP = of(8, 0, true),
            LEVEL8_STRATEGY0_WRAP = of(8, 0, false),
            LEVEL8_STRATEGY1_NOWRAP = of(8, 1, true),
            LEVEL8_STRATEGY1_WRAP = of(8, 1, false),
            LEVEL8_STRATEGY2_NOWRAP = of(8, 2, true),
            LEVEL8_STRATEGY2_WRAP = of(8, 2, false),
            LEVEL9_STRATEGY0_NOWRAP = of(9, 0, true),
            LEVEL9_STRATEGY0_WRAP = of(9, 0, false),
            LEVEL9_STRATEGY1_NOWRAP = of(9, 1, true),
            LEVEL9_STRATEGY1_WRAP = of(9, 1, false),
            LEVEL9_STRATEGY2_NOWRAP = of(9, 2, true),
            LEVEL9_STRATEGY2_WRAP = of(9, 2, false);

        /// <summary>
        /// These fields can be set here; the library's level, strategy and nowrap are final.
        /// </summary>
        public int level;
        public int strategy;
        public bool nowrap;

        JreDeflateParameters(int level, int strategy, bool nowrap)
            : base($"LEVEL{level}_STRATEGY{strategy}_{(nowrap ? "NOWRAP" : "WRAP")}")
        {
            this.level = level;
            this.strategy = strategy;
            this.nowrap = nowrap;
        }

        static JreDeflateParameters[] Create()
        {
            var all = new List<JreDeflateParameters>();
            for (var level = 1; level <= 9; level++)
                for (var strategy = 0; strategy <= 2; strategy++)
                    foreach (var nowrap in new[] { true, false })
                        all.Add(new JreDeflateParameters(level, strategy, nowrap));
            return all.ToArray();
        }

        public static JreDeflateParameters of(int level, int strategy, bool nowrap)
        {
            if (level < 1 || level > 9 || strategy < 0 || strategy > 2)
                throw new ArgumentException($"Only levels 1-9 and strategies 0-2 are supported: level={level}, strategy={strategy}");
            return VALUES[((level - 1) * 3 + strategy) * 2 + (nowrap ? 0 : 1)];
        }

        // Reads the form that ToString writes: "level=6,strategy=0,nowrap=true".
        public static JreDeflateParameters parseString(string input)
        {
            var match = Regex.Match(input ?? "", "^level=(\\d+),strategy=(\\d+),nowrap=(true|false)$");
            if (!match.Success)
                throw new ArgumentException("Invalid deflate parameters: " + input);
            return of(int.Parse(match.Groups[1].Value), int.Parse(match.Groups[2].Value), match.Groups[3].Value == "true");
        }

        public static JreDeflateParameters valueOf(string name) => valueOf(VALUES, name);

        public static JreDeflateParameters[] values() => (JreDeflateParameters[])VALUES.Clone();

        public override string ToString() => $"level={level},strategy={strategy},nowrap={(nowrap ? "true" : "false")}";
    }
}
