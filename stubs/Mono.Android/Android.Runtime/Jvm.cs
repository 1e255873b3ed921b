// Stand-in for the Java VM that Mono.Android talks to: a small in-process "JVM".
// A handle table maps each IntPtr handle to a Java-side object. A JNI class name resolves to a Java-side class
// in the loaded assemblies (namespace = Java package, '$' = nested class), or to the .NET type that stands for a
// Java platform type (java.lang.String = string, java.io.InputStream/OutputStream = Stream, java.util.List = IList,
// java.util.Map = IDictionary, java.io.File = FileInfo). Constructors, methods and fields are found by Java name
// and JNI signature. Java-side exceptions reach the caller as they were thrown.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Android.Runtime
{
    /// <summary>
    /// Handles are numbers drawn from lastHandle and mapped to Java-side objects in handles, with
    /// globals marking the global ones, and peers weakly links a Java-side object to its managed
    /// peer so GetPeer can hand the same peer back. FindClass caches what each JNI name resolves
    /// to, and on the first name not found it loads the base directory's DLLs that are not yet
    /// loaded and searches again. BindingOf maps Java-side classes to the types registered for them
    /// with RegisterAttribute, rescanning whenever the number of loaded assemblies changes. New,
    /// Call and Field find members by reflection, decoding JNI signatures with Parse and raw
    /// argument slots with Arguments.
    /// </summary>
    static class Jvm
    {
        const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        static long lastHandle;
        static readonly ConcurrentDictionary<IntPtr, object> handles = new ConcurrentDictionary<IntPtr, object>();
        static readonly ConcurrentDictionary<IntPtr, bool> globals = new ConcurrentDictionary<IntPtr, bool>();
        static readonly ConcurrentDictionary<object, WeakReference<Java.Lang.Object>> peers =
            new ConcurrentDictionary<object, WeakReference<Java.Lang.Object>>(ReferenceEqualityComparer.Instance);
        static readonly ConcurrentDictionary<string, Type> classes = new ConcurrentDictionary<string, Type>
        {
            ["java/lang/Object"] = typeof(object),
            ["java/lang/String"] = typeof(string),
            ["java/io/InputStream"] = typeof(Stream),
            ["java/io/OutputStream"] = typeof(Stream),
            ["java/io/File"] = typeof(FileInfo),
            ["java/util/List"] = typeof(IList),
            ["java/util/Map"] = typeof(IDictionary),
        };
        static Dictionary<Type, Type> bindings = new Dictionary<Type, Type>();
        static int scannedAssemblies;
        static bool loadedAll;

        // A new local reference, or a global one.
        public static IntPtr NewRef(object value, bool global = false)
        {
            if (value == null)
                return IntPtr.Zero;
            // Unlike JNI, a local reference is not freed when a native method returns; it stays in
            // handles until Delete.
            var handle = (IntPtr)Interlocked.Increment(ref lastHandle);
            handles[handle] = value;
            if (global)
                globals[handle] = true;
            return handle;
        }

        public static object Get(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            return handles.TryGetValue(handle, out var value) ? value : throw new ArgumentException($"JNI ERROR: invalid reference 0x{handle:x}");
        }

        // As a JVM checking JNI does, deleting a reference as the other kind is refused.
        public static void Delete(IntPtr handle, bool global)
        {
            if (handles.ContainsKey(handle) && globals.ContainsKey(handle) != global)
                throw new InvalidOperationException($"JNI ERROR: {(global ? "DeleteGlobalRef" : "DeleteLocalRef")} on a {(global ? "local" : "global")} reference 0x{handle:x}");
            handles.TryRemove(handle, out _);
            globals.TryRemove(handle, out _);
        }

        public static void Release(IntPtr handle, JniHandleOwnership transfer)
        {
            if (transfer != JniHandleOwnership.DoNotTransfer)
                Delete(handle, transfer == JniHandleOwnership.TransferGlobalRef);
        }

        // The Java object behind a handle; an owned handle is released once read.
        public static object Take(IntPtr handle, JniHandleOwnership transfer)
        {
            var java = Get(handle);
            Release(handle, transfer);
            return java;
        }

        public static void Bind(object java, Java.Lang.Object peer) => peers[java] = new WeakReference<Java.Lang.Object>(peer);

        public static void Unbind(object java, Java.Lang.Object peer)
        {
            if (peers.TryGetValue(java, out var weak) && weak.TryGetTarget(out var bound) && bound == peer)
                peers.TryRemove(java, out _);
        }

        public static Type FindClass(string name)
        {
            var found = classes.GetOrAdd(name, n => Search(n.Replace('/', '.').Replace('$', '+')));
            return found ?? throw new TypeLoadException($"java.lang.NoClassDefFoundError: {name}");
        }

        static Type Search(string typeName)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
            if (type != null || loadedAll)
                return type;
            // A class not loaded yet is looked for in the application's assemblies, as on a class path.
            loadedAll = true;
            var loaded = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name).ToHashSet();
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                if (loaded.Contains(Path.GetFileNameWithoutExtension(file)))
                    continue;
                try
                {
                    Assembly.LoadFrom(file);
                } catch (BadImageFormatException)
                {
                }
            }
            return Search(typeName);
        }

        // The managed peer already bound to the Java object, else a new one: the most derived binding of its
        // Java class that is a T, or for an interface its Invoker.
        public static object GetPeer(IntPtr handle, JniHandleOwnership transfer, Type type)
        {
            var java = Get(handle);
            if (java == null)
                return null;
            var peer = java as Java.Lang.Object;
            if (peer == null && peers.TryGetValue(java, out var weak))
                weak.TryGetTarget(out peer);
            if (peer != null && type.IsInstanceOfType(peer))
            {
                Release(handle, transfer);
                return peer;
            }
            var peerType = type.IsInterface ? type.Assembly.GetType(type.FullName + "Invoker", true) : BindingOf(java.GetType(), type);
            return Activator.CreateInstance(peerType, Members, null, new object[] { handle, transfer }, null);
        }

        static Type BindingOf(Type javaClass, Type wanted)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (assemblies.Length != scannedAssemblies)
            {
                var found = new Dictionary<Type, Type>();
                var bound = assemblies.Where(a => a == typeof(Jvm).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "Mono.Android"));
                foreach (var type in bound.SelectMany(a => a.GetTypes()))
                {
                    var register = type.GetCustomAttribute<RegisterAttribute>(false);
                    if (register == null || type.IsInterface || type.IsAbstract || type.Name.EndsWith("Invoker", StringComparison.Ordinal) || !register.Name.Contains('/'))
                        continue;
                    try
                    {
                        found[FindClass(register.Name)] = type;
                    } catch (TypeLoadException)
                    {
                    }
                }
                bindings = found;
                scannedAssemblies = assemblies.Length;
            }
            for (var c = javaClass; c != null; c = c.BaseType)
                if (bindings.TryGetValue(c, out var binding) && wanted.IsAssignableFrom(binding))
                    return binding;
            return wanted;
        }

        // A Java-side value as a managed one of the given type, and back.
        public static object ToManaged(object java, Type type)
        {
            if (java == null || !typeof(IJavaObject).IsAssignableFrom(type))
                return java;
            return GetPeer(NewRef(java), JniHandleOwnership.TransferLocalRef, type);
        }

        public static object ToJava(object managed) => managed is IJavaObject peer ? Get(peer.Handle) : managed;

        public static Type[] ParameterTypes(string signature) => Parse(signature).parameters;

        static (Type[] parameters, Type result) Parse(string signature)
        {
            var types = new List<Type>();
            var i = 1;
            while (signature[i] != ')')
                types.Add(ParseType(signature, ref i));
            i++;
            return (types.ToArray(), ParseType(signature, ref i));
        }

        static Type ParseType(string signature, ref int i)
        {
            switch (signature[i++])
            {
                case 'Z': return typeof(bool);
                case 'B': return typeof(sbyte);
                case 'C': return typeof(char);
                case 'S': return typeof(short);
                case 'I': return typeof(int);
                case 'J': return typeof(long);
                case 'F': return typeof(float);
                case 'D': return typeof(double);
                case 'V': return typeof(void);
                case '[':
                    var element = ParseType(signature, ref i);
                    return element == typeof(sbyte) ? typeof(byte[]) : element.MakeArrayType();
                default:
                    var end = signature.IndexOf(';', i);
                    var name = signature.Substring(i, end - i);
                    i = end + 1;
                    return FindClass(name);
            }
        }

        /// <summary>
        /// JNI also unpacks char, short, float and double from a jvalue; here those slots are read
        /// as handles.
        /// </summary>
        static unsafe object[] Arguments(Type[] types, long* raw)
        {
            var values = new object[types.Length];
            for (var i = 0; i < types.Length; i++)
            {
                var t = types[i];
                values[i] = t == typeof(bool) ? raw[i] != 0
                    : t == typeof(sbyte) ? (sbyte)raw[i]
                    : t == typeof(int) ? (int)raw[i]
                    : t == typeof(long) ? raw[i]
                    : Get((IntPtr)raw[i]);
            }
            return values;
        }

        public static unsafe IntPtr New(Type javaClass, string signature, long* args)
        {
            var parameters = Parse(signature).parameters;
            var constructor = javaClass.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, parameters)
                ?? throw new MissingMethodException($"java.lang.NoSuchMethodError: {javaClass.FullName}.<init>{signature}");
            return NewRef(constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, Arguments(parameters, args), null));
        }

        // encodedMember is "name.signature"; an instance method is looked up on the object's own class (virtual dispatch).
        public static unsafe object Call(object target, Type javaClass, string encodedMember, long* args)
        {
            var dot = encodedMember.IndexOf('.');
            var name = encodedMember.Substring(0, dot);
            var parameters = Parse(encodedMember.Substring(dot + 1)).parameters;
            var method = Method(target?.GetType() ?? javaClass, name, parameters);
            return Invoke(method, target, Arguments(parameters, args));
        }

        /// <summary>
        /// Only the parameter types are matched; JNI's method lookup also requires the return type
        /// to match.
        /// </summary>
        public static MethodInfo Method(Type javaClass, string name, Type[] parameters)
            => javaClass.GetMethod(name, Members, parameters)
                ?? throw new MissingMethodException($"java.lang.NoSuchMethodError: {javaClass.FullName}.{name}");

        public static unsafe object Invoke(MethodInfo method, object target, long* args)
            => Invoke(method, target, Arguments(method.GetParameters().Select(p => p.ParameterType).ToArray(), args));

        static object Invoke(MethodInfo method, object target, object[] args)
            => method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

        public static FieldInfo Field(Type javaClass, string encodedMember)
        {
            // The signature after the dot is ignored: only the name is matched, where JNI also
            // checks the field's type.
            var name = encodedMember.Substring(0, encodedMember.IndexOf('.'));
            return javaClass.GetField(name, Members) ?? throw new MissingFieldException($"java.lang.NoSuchFieldError: {javaClass.FullName}.{name}");
        }
    }
}
