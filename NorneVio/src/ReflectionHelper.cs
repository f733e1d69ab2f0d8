/*
 * Reflection helpers that work by name rather than by compiled type: they find a public method by
 * name, turn a member-access lambda into a "name:value" string for logging, and copy values
 * between objects. They can also fill an object's properties or fields from a string-keyed
 * dictionary. The dictionary path runs JsDictToStringyCSharp → SetStringPropFromKVP →
 * CoerceToType, and most failures are logged through EH and the lazily created class logger rather
 * than thrown. PrintNameVal is also used inside the other methods' error logging, so a failure
 * there yields a "failed" string instead of a second exception.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
namespace NorneVio
{
    public class ReflectionHelper
    {
        /// <summary>
        /// Scans the type's methods in the order GetMethods returns them and returns the first
        /// whose name matches through string.CompareTo (culture-sensitive), so with overloads the
        /// one returned is not fixed. It returns null when nothing matches or when anything throws,
        /// for example a null method name.
        /// </summary>
        public static MethodInfo FindMethodByName(string method, Type t)
        {
            try
            {
                log.DebugFormat($"FindMethodByName {method}");

                // FlattenHierarchy adds public static methods of base classes; public instance
                // methods of bases are returned even without it.
                MethodInfo[] methods = t.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                foreach (MethodInfo m in methods)
                {
                    if (method.CompareTo(m.Name) == 0)
                    {
                        return m;
                    }
                }

                log.WarnFormat("Method '{0}' not found!", method);
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Exception occured in FindMethodByName trying to find {0} on {1}: {2}", method, t, ex);
            }
            return null;
        }



        static IPALog m_log;
        /// <summary>
        /// Created on first use and then cached in m_log for every static method of this class.
        /// </summary>
        private static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger("");
                return m_log;
            }
        }

        /// <summary>
        /// Retrieves printed name/value of variable or property being passed into the method.
        /// </summary>
        public static string MiniPrint<T>(Expression<Func<T>> expr)
        {
            return PrintNameVal<T>(expr, true);
        }
        /// <summary>
        /// The lambda body must be a member access such as () =&gt; someLocal; any other body makes
        /// the cast throw, and the catch turns that into a "&lt;method&gt; failed: &lt;message&gt;"
        /// string.
        /// </summary>
        public static string PrintNameVal<T>(Expression<Func<T>> expr, bool basicFormat = false)
        {
            string _prtval = string.Empty;
            try
            {
                var body = (MemberExpression) expr.Body;
                string val = string.Empty;

                // A captured local is compiled as a field on a closure object, which the
                // expression holds as a constant, so the field is read directly from that object.
                if (body.Expression is ConstantExpression)
                {
                    var field = (FieldInfo) body.Member;
                    object value = field.GetValue(((ConstantExpression) body.Expression).Value);
                    if (value == null)
                        value = "[null value]";
                    val = value.ToString();
                }
                else if ((body.Expression == null || 
                          body.Expression.GetType().Name.ContainsInsensitive("fieldexpression")) ||
                         body.Expression.GetType().Name.ContainsInsensitive("propertyexpression"))
                {

                    // Static members (no target expression) and nested member accesses are read by
                    // compiling a small lambda that boxes the member to object and then calling
                    // it; any other shape leaves val empty.
                    var objectMember = System.Linq.Expressions.Expression.Convert(body, typeof(object));
                    var getterLambda = System.Linq.Expressions.Expression.Lambda<Func<object>>(objectMember);
                    var getter = getterLambda.Compile();
                    // A null result here throws on ToString, which ends up in the catch instead of
                    // printing a placeholder as the constant branch does.
                    val = getter().ToString();
                }


                // MiniPrint takes this short form, for example "count:5".
                if (basicFormat)
                {
                    _prtval = String.Format("{0}:{1}", body.Member.Name, val);
                    return (_prtval);
                }
                else
                {
                    // Dots align the values in a column 25 wide: a five-character name such as
                    // "count" gets a space plus 19 dots, giving "PRTVAL: count
                    // ...................-->5<--". Names of 25 characters or more get a space plus
                    // 4 dots.
                    _prtval = String.Format("PRTVAL: {0}{1}-->{2}<--", body.Member.Name,
                                            body.Member.Name.Length <
                                            25
                                                ? " ".PadRight(25 - body.Member.Name.Length, '.')
                                                : " ".PadRight(5, '.'), val);
                }
            }
            catch (Exception ex)
            {
                // A StackFrame built without arguments describes the current method, so the
                // message starts with this method's own name.
                _prtval = String.Format("{0} failed: {1} ",
                                        new System.Diagnostics.StackFrame().GetMethod().Name,
                                        ex.Message);
            }

            return (_prtval);
        }



        /// <summary>
        /// Walks the source object's public properties and writes each non-null value to the same
        /// property on the target, if the property is writable and its current value differs by
        /// Equals. The same PropertyInfo is used to read and write the target, so the target must
        /// be of the source's type or derived from it. Otherwise the first access throws, the catch
        /// logs it, and the remaining properties are not copied.
        /// </summary>
        public static void CopyNonNullProps(object fromObject, object toObject)
        {
            try
            {
                PropertyInfo[] fromObjectToProperties = fromObject.GetType().GetProperties();

                foreach (PropertyInfo pFrom in fromObjectToProperties)
                {
                    object propFromVal = pFrom.GetValue(fromObject, null);
                    // Logs every property, including those that are then skipped.
                    log.InfoFormat("null for {0} is {1}", pFrom.Name, (propFromVal == null).ToString());
                    if (propFromVal != null && pFrom.CanWrite)
                    {
                        object pExistingVal = pFrom.GetValue(toObject, null);
                        if (!propFromVal.Equals(pExistingVal))
                        {
                            log.InfoFormat("DEBUG -> Copying property {0} for {1}. New value is =>{2}<=", pFrom.Name, fromObject.GetType(),
                                    propFromVal.ToString());

                            pFrom.SetValue(toObject, propFromVal, null);
                            // The new ID is still written; the error is only logged when an
                            // existing non-null ID was replaced.
                            if (pFrom.Name == "ID" && pExistingVal != null)
                            {
                                EH.StdLog("DEV MISTAKE - updating ID for existing object is a bad idea ", log, PALogLevel.Error, null, true, null,
                                          new[]
                                            {
                                                ReflectionHelper.PrintNameVal(() => propFromVal),
                                                ReflectionHelper.PrintNameVal(() => pExistingVal)
                                            });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        }

        /// <summary>
        /// Each dictionary key serves both as the lookup key and as the member name, and null or
        /// empty values are written too.
        /// </summary>
        public static void JsDictToStringyCSharp(object parent, Dictionary<string, object> jsObject, bool useToString = true)
        {
            foreach (string key in jsObject.Keys)
            {
                SetStringPropFromKVP(parent, key, key, jsObject, true, useToString);
            }
        }
        /// Uses the reflection library to grab the Property and Field member.  The member is replaced with data pulled from jsonObject.  
        /// jsonObject can contain a key that does not match the name of the target property.  In that case, use the targetPropName parameter to give us the name we should use.
        /// setEvenIfNullOrEmpty set to false protects values from being replaced with nulls or empty strings. Set it to true when you know those inputs are valid.
        /// !!! This method presumes that the property is a .Net Primitive, string, or simple object which satisfies object.ToString().  This method will not Set custom types.
        /// and does not handle .Net Array/List objects.
        public static void SetStringPropFromKVP(object parent, string propName, string key, Dictionary<string, object> jsObject, bool setEvenIfNullOrEmpty, bool useToString = true)
        {
            // Any exception, including a failed SetValue when the value's type does not fit the
            // member, is caught and logged with the key and member name, and the member is left
            // unchanged.
            try
            {
                if (jsObject.ContainsKey(key))
                {
                    // The emptiness check calls ToString on the value only when
                    // setEvenIfNullOrEmpty is false.
                    if (setEvenIfNullOrEmpty || (!jsObject[key].ToString().IsNullEmpty()))
                    {
                        Type tp = parent.GetType();
                        // The lookup is case-sensitive and covers public members only; a public
                        // property is preferred, and a public field is tried only when no such
                        // property exists.
                        PropertyInfo prop = tp.GetProperty(propName);
                        if (prop != null)
                        {
                            // A property with no setter is skipped without logging.
                            if (prop.SetMethod != null)
                            {
                                // With useToString, a non-null value becomes its string form and a
                                // null value stays null; otherwise the raw dictionary value is
                                // used.
                                object val = useToString ?
                                                            jsObject[key]?.ToString()
                                                            : jsObject[key];
                                // The raw dictionary value, not the string form, is handed to the
                                // coercion, which may replace val with a DateTime.
                                CoerceToType(propName, jsObject[key], ref val);
                                prop.SetValue(parent, val, null);
                            }
                        }
                        else
                        {
                            FieldInfo field = tp.GetField(propName);
                            if (field != null)
                            {
                                object val = useToString ?
                                                             jsObject[key]?.ToString()
                                                             : jsObject[key];
                                CoerceToType(propName, jsObject[key], ref val);
                                field.SetValue(parent, val);
                            }
                            else
                            {
                                // Logged only when neither a property nor a field of that name
                                // exists.
                                EH.StdLog("Reflection failed", log, PALogLevel.Error, null, true, null, new[] { PrintNameVal(() => propName) });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, new[] {  PrintNameVal(() => key), PrintNameVal(() => propName) });
            }
        }

        /// <summary>
        /// Members whose name contains "date" but not "formatted" (case-insensitive) get a DateTime
        /// through Convert.ToDateTime: "StartDate" is converted, while "FormattedDate" keeps the
        /// value it came in with. If conversion throws, coerced is left as it was and the error is
        /// logged.
        /// </summary>
        private static void CoerceToType(string propName, object val, ref object coerced)
        {
            try
            {
                if (propName.ContainsInsensitive("date") && !propName.ContainsInsensitive("formatted"))
                {
                    coerced = Convert.ToDateTime(val);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, new[] { PrintNameVal(() => val), PrintNameVal(() => propName) });
            }
        }
    }
}
