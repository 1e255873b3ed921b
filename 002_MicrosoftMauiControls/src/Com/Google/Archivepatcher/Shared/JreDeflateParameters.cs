/*
 * Exposes a Java enum to .NET through JNI, so apart from the shared lookup table nothing here
 * holds managed state. The static properties read the enum's constants from Java static fields.
 * The instance properties read and write the Java fields level, strategy and nowrap on the wrapped
 * object. The static methods call Java's of, parseString, valueOf and values. Every lookup goes
 * through the one _members table, keyed by a string that joins a Java member name to its JNI type
 * signature, and each returned Java reference becomes a managed wrapper through GetObject or
 * GetArray, which take over the local reference.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

#nullable disable
namespace Com.Google.Archivepatcher.Shared
{
  /// <summary>
  /// Binds this managed type to the existing Java class of that JNI name; DoNotGenerateAcw = true
  /// stops the build from generating an Android callable wrapper class for it, so the Java class
  /// must already be present at run time.
  /// </summary>
  [Register("com/google/archivepatcher/shared/JreDeflateParameters", DoNotGenerateAcw = true)]
  public sealed class JreDeflateParameters : Java.Lang.Enum
  {
    /// <summary>
    /// Built once when the type initializes, from the Java class name and the managed type, and
    /// shared by every member below. Field and method keys take the form "name.signature", for
    /// example "level.I" or "of.(IIZ)L...;", and the signature has to match the Java declaration
    /// exactly, or the lookup fails at run time when the member is first used rather than at build
    /// time.
    /// </summary>
    private static readonly JniPeerMembers _members = new XAPeerMembers("com/google/archivepatcher/shared/JreDeflateParameters", typeof (JreDeflateParameters));

    /// <summary>
    /// The "I" after the dot is the JNI descriptor for a Java int. Each get and each set is a
    /// separate JNI field access on the wrapped Java object, with nothing cached on the managed
    /// side. Enum constants are single shared Java instances, so a value written through one
    /// wrapper is seen through every other reference to that constant, on either side of the
    /// bridge.
    /// </summary>
    [Register("level")]
    public int Level
    {
      get => JreDeflateParameters._members.InstanceFields.GetInt32Value("level.I", this);
      set => JreDeflateParameters._members.InstanceFields.SetValue("level.I", this, value);
    }

    /// <summary>
    /// The static properties from here through Level9Strategy2Wrap follow one pattern, one per Java
    /// constant: levels 1 to 9, strategies 0 to 2, each in WRAP and NOWRAP, which is 9 × 3 × 2 = 54
    /// constants. The Register name is the Java field name, while the C# property name is only its
    /// Pascal-cased form.
    /// </summary>
    [Register("LEVEL1_STRATEGY0_NOWRAP")]
    public static JreDeflateParameters Level1Strategy0Nowrap
    {
      get
      {
        // GetObjectValue reads the static field, whose descriptor after the dot is this class's
        // own type, and returns a local JNI reference. GetObject with TransferLocalRef wraps that
        // reference and releases the local one, so repeated reads do not fill the local reference
        // table; a null Java value comes back as null. The result is not stored, so every access
        // of the property repeats the JNI field read.
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL1_STRATEGY0_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL1_STRATEGY0_WRAP")]
    public static JreDeflateParameters Level1Strategy0Wrap
    {
      get
      {
        // This getter differs from the one above only in the field name inside the key string.
        // When adding a constant in the same shape, the Register name and the name before the dot
        // must both be changed to match the Java field, or the read fails at run time.
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL1_STRATEGY0_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL1_STRATEGY1_NOWRAP")]
    public static JreDeflateParameters Level1Strategy1Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL1_STRATEGY1_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL1_STRATEGY1_WRAP")]
    public static JreDeflateParameters Level1Strategy1Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL1_STRATEGY1_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL1_STRATEGY2_NOWRAP")]
    public static JreDeflateParameters Level1Strategy2Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL1_STRATEGY2_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL1_STRATEGY2_WRAP")]
    public static JreDeflateParameters Level1Strategy2Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL1_STRATEGY2_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL2_STRATEGY0_NOWRAP")]
    public static JreDeflateParameters Level2Strategy0Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL2_STRATEGY0_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL2_STRATEGY0_WRAP")]
    public static JreDeflateParameters Level2Strategy0Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL2_STRATEGY0_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL2_STRATEGY1_NOWRAP")]
    public static JreDeflateParameters Level2Strategy1Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL2_STRATEGY1_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL2_STRATEGY1_WRAP")]
    public static JreDeflateParameters Level2Strategy1Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL2_STRATEGY1_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL2_STRATEGY2_NOWRAP")]
    public static JreDeflateParameters Level2Strategy2Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL2_STRATEGY2_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL2_STRATEGY2_WRAP")]
    public static JreDeflateParameters Level2Strategy2Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL2_STRATEGY2_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL3_STRATEGY0_NOWRAP")]
    public static JreDeflateParameters Level3Strategy0Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL3_STRATEGY0_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL3_STRATEGY0_WRAP")]
    public static JreDeflateParameters Level3Strategy0Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL3_STRATEGY0_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL3_STRATEGY1_NOWRAP")]
    public static JreDeflateParameters Level3Strategy1Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL3_STRATEGY1_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL3_STRATEGY1_WRAP")]
    public static JreDeflateParameters Level3Strategy1Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL3_STRATEGY1_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL3_STRATEGY2_NOWRAP")]
    public static JreDeflateParameters Level3Strategy2Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL3_STRATEGY2_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL3_STRATEGY2_WRAP")]
    public static JreDeflateParameters Level3Strategy2Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL3_STRATEGY2_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL4_STRATEGY0_NOWRAP")]
    public static JreDeflateParameters Level4Strategy0Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL4_STRATEGY0_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL4_STRATEGY0_WRAP")]
    public static JreDeflateParameters Level4Strategy0Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL4_STRATEGY0_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL4_STRATEGY1_NOWRAP")]
    public static JreDeflateParameters Level4Strategy1Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL4_STRATEGY1_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL4_STRATEGY1_WRAP")]
    public static JreDeflateParameters Level4Strategy1Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL4_STRATEGY1_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL4_STRATEGY2_NOWRAP")]
    public static JreDeflateParameters Level4Strategy2Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL4_STRATEGY2_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL4_STRATEGY2_WRAP")]
    public static JreDeflateParameters Level4Strategy2Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL4_STRATEGY2_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL5_STRATEGY0_NOWRAP")]
    public static JreDeflateParameters Level5Strategy0Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL5_STRATEGY0_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL5_STRATEGY0_WRAP")]
    public static JreDeflateParameters Level5Strategy0Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL5_STRATEGY0_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL5_STRATEGY1_NOWRAP")]
    public static JreDeflateParameters Level5Strategy1Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL5_STRATEGY1_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL5_STRATEGY1_WRAP")]
    public static JreDeflateParameters Level5Strategy1Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL5_STRATEGY1_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL5_STRATEGY2_NOWRAP")]
    public static JreDeflateParameters Level5Strategy2Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL5_STRATEGY2_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL5_STRATEGY2_WRAP")]
    public static JreDeflateParameters Level5Strategy2Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL5_STRATEGY2_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL6_STRATEGY0_NOWRAP")]
    public static JreDeflateParameters Level6Strategy0Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL6_STRATEGY0_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL6_STRATEGY0_WRAP")]
    public static JreDeflateParameters Level6Strategy0Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL6_STRATEGY0_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL6_STRATEGY1_NOWRAP")]
    public static JreDeflateParameters Level6Strategy1Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL6_STRATEGY1_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL6_STRATEGY1_WRAP")]
    public static JreDeflateParameters Level6Strategy1Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL6_STRATEGY1_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL6_STRATEGY2_NOWRAP")]
    public static JreDeflateParameters Level6Strategy2Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL6_STRATEGY2_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL6_STRATEGY2_WRAP")]
    public static JreDeflateParameters Level6Strategy2Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL6_STRATEGY2_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL7_STRATEGY0_NOWRAP")]
    public static JreDeflateParameters Level7Strategy0Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL7_STRATEGY0_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL7_STRATEGY0_WRAP")]
    public static JreDeflateParameters Level7Strategy0Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL7_STRATEGY0_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL7_STRATEGY1_NOWRAP")]
    public static JreDeflateParameters Level7Strategy1Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL7_STRATEGY1_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL7_STRATEGY1_WRAP")]
    public static JreDeflateParameters Level7Strategy1Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL7_STRATEGY1_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL7_STRATEGY2_NOWRAP")]
    public static JreDeflateParameters Level7Strategy2Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL7_STRATEGY2_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL7_STRATEGY2_WRAP")]
    public static JreDeflateParameters Level7Strategy2Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL7_STRATEGY2_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL8_STRATEGY0_NOWRAP")]
    public static JreDeflateParameters Level8Strategy0Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL8_STRATEGY0_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL8_STRATEGY0_WRAP")]
    public static JreDeflateParameters Level8Strategy0Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL8_STRATEGY0_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL8_STRATEGY1_NOWRAP")]
    public static JreDeflateParameters Level8Strategy1Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL8_STRATEGY1_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL8_STRATEGY1_WRAP")]
    public static JreDeflateParameters Level8Strategy1Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL8_STRATEGY1_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL8_STRATEGY2_NOWRAP")]
    public static JreDeflateParameters Level8Strategy2Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL8_STRATEGY2_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL8_STRATEGY2_WRAP")]
    public static JreDeflateParameters Level8Strategy2Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL8_STRATEGY2_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    /// <summary>
    /// Because nothing is cached, code that reads one constant many times in a loop makes a JNI
    /// call on every read; holding the returned wrapper in a local variable avoids that, since the
    /// Java constant itself is a single instance.
    /// </summary>
    [Register("LEVEL9_STRATEGY0_NOWRAP")]
    public static JreDeflateParameters Level9Strategy0Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL9_STRATEGY0_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL9_STRATEGY0_WRAP")]
    public static JreDeflateParameters Level9Strategy0Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL9_STRATEGY0_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL9_STRATEGY1_NOWRAP")]
    public static JreDeflateParameters Level9Strategy1Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL9_STRATEGY1_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL9_STRATEGY1_WRAP")]
    public static JreDeflateParameters Level9Strategy1Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL9_STRATEGY1_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL9_STRATEGY2_NOWRAP")]
    public static JreDeflateParameters Level9Strategy2Nowrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL9_STRATEGY2_NOWRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    [Register("LEVEL9_STRATEGY2_WRAP")]
    public static JreDeflateParameters Level9Strategy2Wrap
    {
      get
      {
        return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticFields.GetObjectValue("LEVEL9_STRATEGY2_WRAP.Lcom/google/archivepatcher/shared/JreDeflateParameters;").Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    /// <summary>
    /// The "Z" descriptor is JNI's code for a Java boolean, so this field is read with
    /// GetBooleanValue rather than the Int32 accessor used for level and strategy. Using a key
    /// whose descriptor does not match the Java field's type fails the lookup.
    /// </summary>
    [Register("nowrap")]
    public bool Nowrap
    {
      get
      {
        return JreDeflateParameters._members.InstanceFields.GetBooleanValue("nowrap.Z", this);
      }
      set => JreDeflateParameters._members.InstanceFields.SetValue("nowrap.Z", this, value);
    }

    /// <summary>
    /// Read and written like Level, through the int descriptor "I". The same rule applies: a set
    /// changes the shared Java constant for every holder of it.
    /// </summary>
    [Register("strategy")]
    public int Strategy
    {
      get
      {
        return JreDeflateParameters._members.InstanceFields.GetInt32Value("strategy.I", this);
      }
      set => JreDeflateParameters._members.InstanceFields.SetValue("strategy.I", this, value);
    }

    /// <summary>
    /// Raw JNI handle of the Java class, taken from the peer type that _members resolved. It is
    /// internal, so other generated bindings in this assembly can use it when they need this
    /// class's jclass.
    /// </summary>
    internal static IntPtr class_ref => JreDeflateParameters._members.JniPeerType.PeerReference.Handle;

    /// <summary>
    /// Hands the shared lookup table to the Java.Lang.Object base, so inherited members resolve
    /// against this Java class and not against java.lang.Enum.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override JniPeerMembers JniPeerMembers => JreDeflateParameters._members;

    /// <summary>
    /// Together with ThresholdType below, tells the base class which Java class and which managed
    /// type this wrapper stands for. Both come from _members, so they stay consistent with every
    /// other lookup in this class.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override IntPtr ThresholdClass => JreDeflateParameters._members.JniPeerType.PeerReference.Handle;

    /// <summary>
    /// Managed side of the pair above. Since the class is sealed, no managed subclass can give a
    /// different type here.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Type ThresholdType => JreDeflateParameters._members.ManagedPeerType;

    /// <summary>
    /// Wraps an existing Java reference rather than creating a Java object; transfer says whether
    /// this wrapper takes ownership of the handle, as with the TransferLocalRef passed throughout
    /// this class. It is internal, and no public constructor is declared, so new instances come
    /// only from the Java side, through the getters and static methods here.
    /// </summary>
    internal JreDeflateParameters(IntPtr javaReference, JniHandleOwnership transfer)
      : base(javaReference, transfer)
    {
    }

    /// <summary>
    /// Calls the Java static method of(int, int, boolean). The "(IIZ)" part of the key fixes the
    /// argument order as int, int, boolean, which matches level, strategy, nowrap in the C#
    /// parameters.
    /// </summary>
    [Register("of", "(IIZ)Lcom/google/archivepatcher/shared/JreDeflateParameters;", "")]
    public static unsafe JreDeflateParameters Of(int level, int strategy, bool nowrap)
    {
      // Room for the three JNI arguments on the stack. It lives only for this call, which is
      // enough because InvokeObjectMethod uses the values before returning.
      JniArgumentValue* jniArgumentValuePtr = stackalloc JniArgumentValue[3];
      // Slots must follow the Java signature order. For a call Of(6, 0, true), slot 0 holds 6,
      // slot 1 holds 0 and slot 2 holds true, and swapping the first two would silently pass the
      // strategy as the level, since both are ints.
      jniArgumentValuePtr[0] = new JniArgumentValue(level);
      jniArgumentValuePtr[1] = new JniArgumentValue(strategy);
      jniArgumentValuePtr[2] = new JniArgumentValue(nowrap);
      // Whatever Java returns is wrapped the same way as the constant getters do it, releasing the
      // local reference. A null return becomes null. A Java exception thrown by of reaches the
      // caller as a managed exception.
      return Java.Lang.Object.GetObject<JreDeflateParameters>(JreDeflateParameters._members.StaticMethods.InvokeObjectMethod("of.(IIZ)Lcom/google/archivepatcher/shared/JreDeflateParameters;", jniArgumentValuePtr).Handle, JniHandleOwnership.TransferLocalRef);
    }

    /// <summary>
    /// Calls the Java static parseString(String) and wraps its result. The rules for which strings
    /// are accepted, and what happens on others, live entirely in the Java method.
    /// </summary>
    [Register("parseString", "(Ljava/lang/String;)Lcom/google/archivepatcher/shared/JreDeflateParameters;", "")]
    public static unsafe JreDeflateParameters ParseString(string input)
    {
      // The managed string is copied into a new Java String, and the handle returned is a local
      // reference that this method owns.
      IntPtr native_input = JNIEnv.NewString(input);
      // The try/finally ensures that the local reference to the argument string is released on
      // every exit path, including when the Java call throws.
      try
      {
        JniArgumentValue* jniArgumentValuePtr = stackalloc JniArgumentValue[1];
        *jniArgumentValuePtr = new JniArgumentValue(native_input);
        // One argument slot, holding the Java String handle. The key's signature takes a String
        // and returns this enum type.
        JniObjectReference objectMethod = JreDeflateParameters._members.StaticMethods.InvokeObjectMethod("parseString.(Ljava/lang/String;)Lcom/google/archivepatcher/shared/JreDeflateParameters;", jniArgumentValuePtr);
        // Ownership of the returned local reference passes to the wrapper, so only the argument
        // reference still needs freeing in the finally block.
        return Java.Lang.Object.GetObject<JreDeflateParameters>(objectMethod.Handle, JniHandleOwnership.TransferLocalRef);
      }
      finally
      {
        // Without this delete, each call would leave a Java String in the thread's local reference
        // table until control returned to Java, and many calls from a long-running managed loop
        // could overflow it.
        JNIEnv.DeleteLocalRef(native_input);
      }
    }

    /// <summary>
    /// Java's generated valueOf for an enum. It matches the Java constant name exactly, for example
    /// "LEVEL6_STRATEGY0_NOWRAP", not the C# property name "Level6Strategy0Nowrap", and Java enums
    /// throw IllegalArgumentException for a name they do not declare.
    /// </summary>
    [Register("valueOf", "(Ljava/lang/String;)Lcom/google/archivepatcher/shared/JreDeflateParameters;", "")]
    public static unsafe JreDeflateParameters ValueOf(string name)
    {
      // Same handling as in ParseString: a local Java String that is released in the finally block
      // whether or not the lookup succeeds.
      IntPtr native_name = JNIEnv.NewString(name);
      try
      {
        JniArgumentValue* jniArgumentValuePtr = stackalloc JniArgumentValue[1];
        *jniArgumentValuePtr = new JniArgumentValue(native_name);
        // The key names the standard enum valueOf by its JNI signature, with one String argument
        // and this enum type as the return.
        JniObjectReference objectMethod = JreDeflateParameters._members.StaticMethods.InvokeObjectMethod("valueOf.(Ljava/lang/String;)Lcom/google/archivepatcher/shared/JreDeflateParameters;", jniArgumentValuePtr);
        return Java.Lang.Object.GetObject<JreDeflateParameters>(objectMethod.Handle, JniHandleOwnership.TransferLocalRef);
      }
      finally
      {
        // Frees the argument string. The returned constant is already owned by the wrapper created
        // above.
        JNIEnv.DeleteLocalRef(native_name);
      }
    }

    /// <summary>
    /// Java's generated values method for an enum, which returns the constants in declaration order
    /// as a fresh Java array on each call.
    /// </summary>
    [Register("values", "()[Lcom/google/archivepatcher/shared/JreDeflateParameters;", "")]
    public static unsafe JreDeflateParameters[] Values()
    {
      // No arguments are passed, so the argument pointer is null. GetArray builds a managed array
      // with the given element type and wraps each element, and TransferLocalRef releases the Java
      // array's local reference afterward. The cast is valid because typeof (JreDeflateParameters)
      // is passed as the element type.
      return (JreDeflateParameters[]) JNIEnv.GetArray(JreDeflateParameters._members.StaticMethods.InvokeObjectMethod("values.()[Lcom/google/archivepatcher/shared/JreDeflateParameters;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (JreDeflateParameters));
    }
  }
}
