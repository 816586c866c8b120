// Stand-in for Quantum Console's QFSW.QC.QuantumConsoleProcessor: finds the [Command] members and runs command lines;
// a command's task (Task or UniTask) is awaited and its result printed, as Quantum Console does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace QFSW.QC
{
    public static class QuantumConsoleProcessor
    {
        /// <summary>
        /// Only static members are scanned here, while Quantum Console also takes instance members
        /// of MonoBehaviours as commands and finds their targets by their MonoTargetType.
        /// </summary>
        const BindingFlags Members = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        sealed class Command
        {
            public string Alias;
            public string Description;
            public MemberInfo Member;
            public ParameterInfo[] Parameters;
            public Type ValueType;
            public bool CanRead;
            public bool CanWrite;
        }

        /// Real seconds a command's task may take (web answers included) before the line gives up on it.
        const int AwaitSeconds = 30;

        static List<Command> table;
        static int scannedAssemblies;

        /// <summary>
        /// Each command is given as a tuple of name, description and signature, where Quantum
        /// Console's GetAllCommands gives CommandData objects.
        /// </summary>
        public static IEnumerable<(string alias, string description, string signature)> GetAllCommands()
            => Table().OrderBy(c => c.Alias, StringComparer.OrdinalIgnoreCase).Select(c => (c.Alias, c.Description, Signature(c)));

        // Runs one line: "alias arg1 "arg two" ..." -> the result as text ("" for none), or an error text.
        public static string InvokeCommand(string line)
        {
            // A bad name or bad arguments come back here as "Error: ..." text and a result as
            // formatted text, whereas Quantum Console's InvokeCommand returns the result object
            // and throws on an unknown command or on arguments that do not fit.
            var tokens = Tokenize(line ?? "");
            if (tokens.Count == 0)
                return "";
            var name = tokens[0];
            var args = tokens.Skip(1).ToArray();
            var commands = Table().Where(c => c.Alias == name).ToList();
            if (commands.Count == 0)
                commands = Table().Where(c => string.Equals(c.Alias, name, StringComparison.OrdinalIgnoreCase)).ToList();
            if (commands.Count == 0)
                return $"Error: no command found with the name '{name}'";

            string problem = null;
            foreach (var command in commands.OrderBy(c => Math.Abs((c.Parameters?.Length ?? (c.CanWrite ? 1 : 0)) - args.Length)))
            {
                if (!TryBind(command, args, out var invoke, out var error))
                {
                    problem ??= error;
                    continue;
                }
                try
                {
                    return Format(Awaited(invoke()));
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    return $"Error: {e.InnerException.GetType().Name}: {e.InnerException.Message}";
                }
                catch (Exception e)
                {
                    return $"Error: {e.GetType().Name}: {e.Message}";
                }
            }
            return $"Error: {problem ?? "the arguments do not fit"} (usage: {string.Join(" | ", commands.Select(Signature))})";
        }

        /// A task's result once it has ended: the frames run meanwhile (main-thread continuations, web answers). Any
        /// other value is the result itself; a task without a value has none.
        static object Awaited(object result)
        {
            // This blocks the caller, running frames until the task ends or AwaitSeconds pass,
            // while in Quantum Console the processor hands back the task and the console awaits it
            // over later frames.
            var type = result?.GetType();
            if (!(result is Task) && !(type?.Namespace == "Cysharp.Threading.Tasks" && (type.Name == "UniTask" || type.Name == "UniTask`1")))
                return result;
            var awaiter = type.GetMethod("GetAwaiter", Type.EmptyTypes).Invoke(result, null);
            var isCompleted = awaiter.GetType().GetProperty("IsCompleted");
            var timeout = DateTime.UtcNow.AddSeconds(AwaitSeconds);
            while (!(bool)isCompleted.GetValue(awaiter))
            {
                if (DateTime.UtcNow > timeout)
                    throw new TimeoutException($"the command's task has not ended in {AwaitSeconds} s");
                UnityEngine.FrameLoop.RunFrame();
                Thread.Sleep(1);
            }
            var value = awaiter.GetType().GetMethod("GetResult").Invoke(awaiter, null);
            return value?.GetType().Name == "VoidTaskResult" ? null : value;
        }

        static bool TryBind(Command command, string[] args, out Func<object> invoke, out string error)
        {
            invoke = null;
            error = null;
            if (command.Member is MethodInfo method)
            {
                var parameters = command.Parameters;
                var values = new object[parameters.Length];
                var last = parameters.Length - 1;
                var hasParams = last >= 0 && parameters[last].IsDefined(typeof(ParamArrayAttribute), false);
                var required = parameters.Count(p => !p.IsOptional && !p.IsDefined(typeof(ParamArrayAttribute), false));
                if (args.Length > parameters.Length && !hasParams && last >= 0 && parameters[last].ParameterType == typeof(string))
                    args = args.Take(last).Append(string.Join(" ", args.Skip(last))).ToArray();
                if (args.Length < required || args.Length > parameters.Length && !hasParams)
                {
                    error = $"'{command.Alias}' takes {required}{(required < parameters.Length ? "-" + parameters.Length : "")} arguments, got {args.Length}";
                    return false;
                }
                for (var i = 0; i < parameters.Length; i++)
                {
                    var parameter = parameters[i];
                    if (i == last && hasParams)
                    {
                        var elementType = parameter.ParameterType.GetElementType();
                        var rest = args.Skip(i).ToArray();
                        var array = Array.CreateInstance(elementType, rest.Length);
                        for (var j = 0; j < rest.Length; j++)
                        {
                            if (!TryConvert(rest[j], elementType, out var element))
                                return Fail(rest[j], elementType, parameter.Name, out error);
                            array.SetValue(element, j);
                        }
                        values[i] = array;
                    }
                    else if (i >= args.Length)
                        values[i] = parameter.HasDefaultValue ? parameter.DefaultValue : Type.Missing;
                    else if (!TryConvert(args[i], parameter.ParameterType, out values[i]))
                        return Fail(args[i], parameter.ParameterType, parameter.Name, out error);
                }
                invoke = () => method.Invoke(null, values);
                return true;
            }

            if (args.Length > 1 && command.ValueType == typeof(string))
                args = new[] { string.Join(" ", args) };
            if (args.Length == 0 && command.CanRead)
            {
                invoke = () => command.Member is PropertyInfo p ? p.GetValue(null) : ((FieldInfo)command.Member).GetValue(null);
                return true;
            }
            if (args.Length == 1 && command.CanWrite)
            {
                if (!TryConvert(args[0], command.ValueType, out var value))
                    return Fail(args[0], command.ValueType, "value", out error);
                invoke = () =>
                {
                    if (command.Member is PropertyInfo p)
                        p.SetValue(null, value);
                    else
                        ((FieldInfo)command.Member).SetValue(null, value);
                    return null;
                };
                return true;
            }
            error = args.Length == 0 ? $"'{command.Alias}' cannot be read" : $"'{command.Alias}' takes {(command.CanWrite ? "one value" : "no value")}";
            return false;
        }

        static bool Fail(string text, Type type, string name, out string error)
        {
            error = $"'{text}' is not a {TypeName(type)} (for {name})";
            return false;
        }

        static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            var underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                if (text == "null")
                    return true;
                type = underlying;
            }
            if (type == typeof(string) || type == typeof(object))
            {
                value = text;
                return true;
            }
            if (type.IsEnum)
            {
                if (!Enum.TryParse(type, text, true, out value))
                    return false;
                return true;
            }
            if (type == typeof(bool))
            {
                switch (text.ToLowerInvariant())
                {
                    case "true": case "1": case "yes": case "on": value = true; return true;
                    case "false": case "0": case "no": case "off": value = false; return true;
                    default: return false;
                }
            }
            if (type == typeof(char))
            {
                value = text.Length == 1 ? (object)text[0] : null;
                return text.Length == 1;
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                try
                {
                    var number = type == typeof(float) || type == typeof(double) || type == typeof(decimal)
                        ? text.TrimEnd('f', 'F', 'd', 'D', 'm', 'M')
                        : text;
                    value = Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
                {
                    return false;
                }
            }
            return TryConvertVector(text, type, out value);
        }

        // "1,2,3" or "(1, 2, 3)" for UnityEngine's Vector2/3 and Vector2Int/3Int.
        static bool TryConvertVector(string text, Type type, out object value)
        {
            value = null;
            if (type.Namespace != "UnityEngine" || !type.Name.StartsWith("Vector"))
                return false;
            var parts = text.Trim('(', ')').Split(',').Select(p => p.Trim()).ToArray();
            var fields = new[] { "x", "y", "z", "w" }.Select(n => type.GetField(n)).TakeWhile(f => f != null).ToArray();
            if (parts.Length != fields.Length)
                return false;
            var boxed = Activator.CreateInstance(type);
            for (var i = 0; i < fields.Length; i++)
            {
                if (!TryConvert(parts[i], fields[i].FieldType, out var component))
                    return false;
                fields[i].SetValue(boxed, component);
            }
            value = boxed;
            return true;
        }

        static string Format(object result)
        {
            switch (result)
            {
                case null:
                    return "";
                case string text:
                    return text;
                case Task _:
                    return "";
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                case IDictionary dictionary:
                    return "{" + string.Join(", ", dictionary.Keys.Cast<object>().Select(k => $"{Format(k)}: {Format(dictionary[k])}")) + "}";
                case IEnumerable items:
                    return "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]";
            }
            var type = result.GetType();
            if (type.Namespace == "Cysharp.Threading.Tasks" && type.Name.StartsWith("UniTask"))
                return "";
            if (result is UnityEngine.Object unityObject)
                return unityObject ? unityObject.name : "null";
            return result.ToString();
        }

        // Splits on spaces; "double quoted" text is one argument (\" for a quote inside).
        static List<string> Tokenize(string line)
        {
            var tokens = new List<string>();
            var current = new StringBuilder();
            var quoted = false;
            var any = false;
            for (var i = 0; i < line.Length; i++)
            {
                var c = line[i];
                if (quoted && c == '\\' && i + 1 < line.Length && line[i + 1] == '"')
                {
                    current.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any)
                        tokens.Add(current.ToString());
                    current.Clear();
                    any = false;
                }
                else
                {
                    current.Append(c);
                    any = true;
                }
            }
            if (any)
                tokens.Add(current.ToString());
            return tokens;
        }

        // The command table, scanned again when assemblies were loaded since.
        static List<Command> Table()
        {
            // The table is built on first use and rebuilt when the number of loaded assemblies
            // changes, while Quantum Console fills its table when GenerateCommandTable is called.
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (table != null && scannedAssemblies == assemblies.Length)
                return table;
            var commandAssembly = typeof(CommandAttribute).Assembly;
            var found = new List<Command>();
            foreach (var assembly in assemblies)
            {
                if (assembly.IsDynamic || assembly != commandAssembly && !References(assembly, commandAssembly))
                    continue;
                foreach (var type in LoadableTypes(assembly))
                    Collect(type, found);
            }
            scannedAssemblies = assemblies.Length;
            return table = found;
        }

        static bool References(Assembly assembly, Assembly target)
        {
            try
            {
                var name = target.GetName().Name;
                return assembly.GetReferencedAssemblies().Any(r => r.Name == name);
            }
            catch (Exception)
            {
                return false;
            }
        }

        static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
            catch (Exception)
            {
                return Array.Empty<Type>();
            }
        }

        static void Collect(Type type, List<Command> found)
        {
            MemberInfo[] members;
            try
            {
                members = type.GetMembers(Members);
            }
            catch (Exception)
            {
                return;
            }
            foreach (var member in members)
            {
                CommandAttribute[] attributes;
                try
                {
                    if (!(member is MethodInfo || member is PropertyInfo || member is FieldInfo) || !member.IsDefined(typeof(CommandAttribute), false))
                        continue;
                    attributes = (CommandAttribute[])member.GetCustomAttributes(typeof(CommandAttribute), false);
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (var attribute in attributes.Where(a => a.Valid))
                {
                    var command = new Command
                    {
                        Alias = string.IsNullOrEmpty(attribute.Alias) ? member.Name : attribute.Alias,
                        Description = attribute.Description ?? "",
                        Member = member
                    };
                    switch (member)
                    {
                        // Generic method definitions are left out here, while Quantum Console
                        // takes them as commands whose type arguments are written after the name,
                        // as in name<int>.
                        case MethodInfo method when !method.IsGenericMethodDefinition && !method.IsSpecialName:
                            command.Parameters = method.GetParameters();
                            break;
                        case PropertyInfo property:
                            command.ValueType = property.PropertyType;
                            command.CanRead = property.GetGetMethod(true) != null;
                            command.CanWrite = property.GetSetMethod(true) != null;
                            break;
                        case FieldInfo field:
                            command.ValueType = field.FieldType;
                            command.CanRead = true;
                            command.CanWrite = !field.IsInitOnly && !field.IsLiteral;
                            break;
                        default:
                            continue;
                    }
                    found.Add(command);
                }
            }
        }

        static string Signature(Command command)
        {
            if (command.Parameters != null)
                return $"{command.Alias}({string.Join(", ", command.Parameters.Select(ParameterText))})";
            var value = $"{TypeName(command.ValueType)} value";
            if (command.CanRead && command.CanWrite)
                return $"{command.Alias}([{value}])";
            return command.CanWrite ? $"{command.Alias}({value})" : $"{command.Alias}()";
        }

        static string ParameterText(ParameterInfo parameter)
        {
            var text = $"{TypeName(parameter.ParameterType)} {parameter.Name}";
            if (parameter.IsDefined(typeof(ParamArrayAttribute), false))
                return "params " + text;
            if (parameter.HasDefaultValue)
                text += $" = {(parameter.DefaultValue == null ? "null" : Format(parameter.DefaultValue))}";
            return text;
        }

        static string TypeName(Type type)
        {
            if (type.IsArray)
                return TypeName(type.GetElementType()) + "[]";
            if (type.IsEnum)
                return type.Name;
            if (type.IsGenericType)
                return $"{type.Name.Split('`')[0]}<{string.Join(", ", type.GetGenericArguments().Select(TypeName))}>";
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return "bool";
                case TypeCode.Int32: return "int";
                case TypeCode.Int64: return "long";
                case TypeCode.Single: return "float";
                case TypeCode.Double: return "double";
                case TypeCode.String: return "string";
                default: return type.Name;
            }
        }
    }
}
