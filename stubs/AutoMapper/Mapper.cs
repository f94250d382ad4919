// Stand-in for AutoMapper's static API (Mapper.CreateMap / Mapper.Map), which no served version
// has. It copies each readable source property onto the writable destination property of the same
// name, maps collections and nested objects through the registered maps, applies MapFrom, then
// runs AfterMap. A map registered for a type also serves its subclasses (Entity Framework proxies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace AutoMapper
{
    public static class Mapper
    {
        private static readonly Dictionary<Tuple<Type, Type>, TypeMap> maps = new Dictionary<Tuple<Type, Type>, TypeMap>();

        public static IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
        {
            var map = new TypeMap();
            lock (maps)
            {
                maps[Tuple.Create(typeof(TSource), typeof(TDestination))] = map;
            }
            return new MappingExpression<TSource, TDestination>(map);
        }

        public static TDestination Map<TDestination>(object source)
        {
            return (TDestination)MapValue(source, typeof(TDestination));
        }

        public static TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            // The map is found by the source's runtime type and then its base types. When no map
            // is found, MapInto throws InvalidOperationException, whereas AutoMapper throws its
            // own AutoMapperMappingException.
            MapInto(source, destination, FindMap(source.GetType(), typeof(TDestination)));
            return destination;
        }

        private static TypeMap FindMap(Type sourceType, Type destinationType)
        {
            lock (maps)
            {
                for (Type type = sourceType; type != null; type = type.BaseType)
                {
                    TypeMap map;
                    if (maps.TryGetValue(Tuple.Create(type, destinationType), out map))
                    {
                        return map;
                    }
                }
            }
            return null;
        }

        private static void MapInto(object source, object destination, TypeMap map)
        {
            if (map == null)
            {
                throw new InvalidOperationException(string.Format("Missing map from {0} to {1}.", source.GetType(), destination.GetType()));
            }
            foreach (PropertyInfo property in destination.GetType().GetProperties())
            {
                if (property.GetSetMethod() == null || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                Func<object, object> resolver;
                if (!map.MemberResolvers.TryGetValue(property.Name, out resolver))
                {
                    // Members without ForMember are matched only by the exact same property name.
                    // AutoMapper also flattens, filling a member such as ClientName from
                    // Client.Name; this stub leaves such members unset.
                    PropertyInfo sourceProperty = source.GetType().GetProperty(property.Name);
                    if (sourceProperty == null || sourceProperty.GetGetMethod() == null)
                    {
                        continue;
                    }
                    resolver = sourceProperty.GetValue;
                }
                property.SetValue(destination, MapValue(resolver(source), property.PropertyType));
            }
            foreach (Action<object, object> afterMap in map.AfterMaps)
            {
                afterMap(source, destination);
            }
        }

        private static object MapValue(object value, Type destinationType)
        {
            if (value == null || destinationType.IsInstanceOfType(value))
            {
                return value;
            }
            Type elementType = ElementType(destinationType);
            if (elementType != null && value is IEnumerable && !(value is string))
            {
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                foreach (object item in (IEnumerable)value)
                {
                    list.Add(MapValue(item, elementType));
                }
                return list;
            }
            TypeMap map = FindMap(value.GetType(), destinationType);
            if (map != null)
            {
                object destination = Activator.CreateInstance(destinationType);
                MapInto(value, destination, map);
                return destination;
            }
            return Convert.ChangeType(value, Nullable.GetUnderlyingType(destinationType) ?? destinationType);
        }

        private static Type ElementType(Type collectionType)
        {
            if (collectionType == typeof(string) || !collectionType.IsGenericType)
            {
                return null;
            }
            Type[] arguments = collectionType.GetGenericArguments();
            if (arguments.Length != 1 || !collectionType.IsAssignableFrom(typeof(List<>).MakeGenericType(arguments[0])))
            {
                return null;
            }
            return arguments[0];
        }

        private class TypeMap
        {
            public TypeMap()
            {
                MemberResolvers = new Dictionary<string, Func<object, object>>();
                AfterMaps = new List<Action<object, object>>();
            }

            public Dictionary<string, Func<object, object>> MemberResolvers { get; private set; }

            public List<Action<object, object>> AfterMaps { get; private set; }
        }

        private class MappingExpression<TSource, TDestination> : IMappingExpression<TSource, TDestination>
        {
            private readonly TypeMap map;

            public MappingExpression(TypeMap map)
            {
                this.map = map;
            }

            public IMappingExpression<TSource, TDestination> AfterMap(Action<TSource, TDestination> afterFunction)
            {
                map.AfterMaps.Add((source, destination) => afterFunction((TSource)source, (TDestination)destination));
                return this;
            }

            public IMappingExpression<TSource, TDestination> ForMember(Expression<Func<TDestination, object>> destinationMember,
                Action<IMemberConfigurationExpression<TSource>> memberOptions)
            {
                Expression body = destinationMember.Body;
                if (body is UnaryExpression)
                {
                    body = ((UnaryExpression)body).Operand;
                }
                var options = new MemberConfigurationExpression<TSource>();
                memberOptions(options);
                map.MemberResolvers[((MemberExpression)body).Member.Name] = options.Resolver;
                return this;
            }
        }

        private class MemberConfigurationExpression<TSource> : IMemberConfigurationExpression<TSource>
        {
            public Func<object, object> Resolver { get; private set; }

            public void MapFrom<TMember>(Func<TSource, TMember> sourceMember)
            {
                Resolver = source => sourceMember((TSource)source);
            }
        }
    }

    public interface IMappingExpression<TSource, TDestination>
    {
        IMappingExpression<TSource, TDestination> AfterMap(Action<TSource, TDestination> afterFunction);

        IMappingExpression<TSource, TDestination> ForMember(Expression<Func<TDestination, object>> destinationMember,
            Action<IMemberConfigurationExpression<TSource>> memberOptions);
    }

    public interface IMemberConfigurationExpression<TSource>
    {
        void MapFrom<TMember>(Func<TSource, TMember> sourceMember);
    }
}
