/*
 * Holds reflection helpers that read a property by name, create an object from a type name, and
 * deep copy an object graph. DeepCopyByReflection copies objects field by field, calling itself
 * for each field value. It hands arrays to DeepCopyArray, which in turn deep copies every element.
 */
using System.Linq.Expressions;
using System;
using System.Reflection;
using System.Runtime.Serialization;

/// <summary>
/// 反射工具类
/// </summary>
public class ReflectionUtil
{
    /// <summary>
    /// 根据属性获取数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="U"></typeparam>
    /// <param name="propertyName"></param>
    /// <param name="instance"></param>
    /// <returns>返回指定数据</returns>
    public static U GetValueByProperty<T, U>(string propertyName, T instance) where T : class
    {
        // Gives default(U) in three cases: the instance is null, T has no public property with
        // that name, or the value is not a U.
        if (instance == null)
            return default(U);

        // The property is looked up on the static type T, so a property that exists only on a
        // subclass of the instance is not found.
        PropertyInfo info = typeof(T).GetProperty(propertyName);
        if (info == null)
            return default(U);

        object obj = info.GetValue(instance, null);

        // The is check rejects both null and a value of a different type. For example, an int
        // property read as long gives 0.
        if (!(obj is U))
            return default(U);

        return (U)obj;
    }

    /// <summary>
    /// 根据名称，创建对象
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static object GetObject(string name)
    {

        Type type = Type.GetType(name);

        // Creates the instance through the type's public parameterless constructor.
        return type.Assembly.CreateInstance(type.FullName);
    }

    public static T DeepCopyByReflection<T>(T obj)
    {
        //如果是字符串或值类型则直接返回
        if (obj == null || obj is string || obj.GetType().IsValueType) return obj;
        if (obj is Array) return (T)DeepCopyArray((Array)(object)obj);

        // Allocates the copy without running any constructor or field initializer, so every field
        // starts at its default value until it is set below.
        object retval = FormatterServices.GetUninitializedObject(obj.GetType());
        FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (var field in fields)
        {
            // A field whose copy or assignment throws keeps its default value, as no constructor
            // runs.
            try { field.SetValue(retval, ReflectionUtil.DeepCopyByReflection(field.GetValue(obj))); }
            catch { }
        }
        return (T)retval;
    }

    private static object DeepCopyArray(Array source)
    {
        // Clone keeps the source's shape and lower bounds, and the loop then replaces each element
        // with its deep copy.
        Array copy = (Array)source.Clone();
        int[] index = new int[source.Rank];
        for (int i = 0; i < source.Length; i++)
        {
            // Turns the flat position i into one index per dimension, with the last dimension
            // changing fastest. For a 2x3 array and i = 4: dimension 1 gets 4 % 3 = 1 and rest
            // becomes 1; dimension 0 gets 1, which selects element [1,1].
            int rest = i;
            for (int d = source.Rank - 1; d >= 0; d--)
            {
                int len = source.GetLength(d);
                index[d] = source.GetLowerBound(d) + rest % len;
                rest /= len;
            }
            copy.SetValue(DeepCopyByReflection(source.GetValue(index)), index);
        }
        return copy;
    }
}
