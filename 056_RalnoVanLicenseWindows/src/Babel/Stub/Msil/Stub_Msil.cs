/*
 * Models type names for MSIL metadata: a plain type has a name and an owning assembly, and wrapper
 * types build array, generic, pointer and by-reference names from an element type. Every wrapper
 * derives from TypeSpecData, which reads the name, qualified name and assembly through to the
 * wrapped element, and then appends its own suffix. Qualified names take the form "name,
 * assembly". TypeId tags each kind, so callers can test a type's kind without casting.
 */
using System;
using System.Text;

namespace Babel.Stub.Msil
{
    public class MemberData
    {
        public virtual string Name { get; set; }

        public TypeData EnclosingType;

        public MemberData(string name)
        {
            this.Name = name;
        }
    }
    
    public class TypeData : MemberData
    {
        /// <summary>
        /// Each wrapper overrides this tag, and the IsType, IsArrayType and IsGenericType checks
        /// compare against it, so only a type that keeps this default reports IsType.
        /// </summary>
        public virtual TypeId TypeId { get { return TypeId.Type; } }
        
        public bool IsType { get { return this.TypeId == TypeId.Type; } }
        
        public bool IsArrayType { get { return this.TypeId == TypeId.ArrayType; } }

        public bool IsGenericType { get { return this.TypeId == TypeId.GenericType; } }

        public virtual AssemblyData Assembly { get; set; }
        
        private string _cachedQualifiedName;

        public virtual string QualifiedName
        {
            get
            {
                // The result is cached on the first read, so Assembly must be set before then, and
                // later changes to Name or Assembly are not seen.
                if (_cachedQualifiedName == null)
                    _cachedQualifiedName = base.Name + ", " + this.Assembly.Name;
                
                return _cachedQualifiedName;
            }
        }
        
        public TypeData(string name) : base(name)
        {
        }
    }
    
    /// <summary>
    /// Holds the element type that array, generic, pointer and reference types are built from.
    /// Setting Assembly on a wrapper writes to the element, so the two share one assembly.
    /// </summary>
    public abstract class TypeSpecData : TypeData
    {
        private TypeData _elementType;

        public TypeData ElementType
        {
            get { return this._elementType; }
        }

        public override string Name
        {
            get { return this._elementType.Name; }
            set { throw new NotSupportedException(); }
        }

        public override string QualifiedName
        {
            get { return this._elementType.QualifiedName; }
        }

        public override AssemblyData Assembly
        {
            get { return this._elementType.Assembly; }
            set { this._elementType.Assembly = value; }
        }
        
        internal TypeSpecData(TypeData elementType) : base(string.Empty)
        {
            this._elementType = elementType;
        }
    }
    
    public sealed class ArrayTypeData : TypeSpecData
    {
        private int _rank;

        public int Rank
        {
            get { return this._rank; }
        }
        
        public ArrayTypeData(TypeData elementType, int rank) : base(elementType)
        {
            this._rank = rank;
        }

        public override TypeId TypeId
        {
            get { return TypeId.ArrayType; }
        }

        public override string Name
        {
            get { return base.Name + this.BuildQualifier(); }
        }

        /// <summary>
        /// base.Name is the element's name. For example, element "Foo" with rank 2 in assembly "A"
        /// gives "Foo[,], A".
        /// </summary>
        public override string QualifiedName
        {
            get { return base.Name + this.BuildQualifier() + ", " + this.Assembly.Name; }
        }

        /// <summary>
        /// Writes rank minus one commas between brackets: rank 1 gives "[]", rank 3 gives "[,,]",
        /// and rank 0 also gives "[]".
        /// </summary>
        private string BuildQualifier()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("[");

            for (int i = 0; i < this._rank; i++)
            {
                if (i < this._rank - 1)
                    builder.Append(",");
            }

            builder.Append("]");
            
            return builder.ToString();
        }
    }

    public class AssemblyData
    {
        public string Name { get; set; }

        public AssemblyData(string name)
        {
            this.Name = name;
        }
    }
    
    public sealed class GenericTypeData : TypeSpecData
    {
        private string _cachedName;
        
        /// <summary>
        /// BuildQualifier reads these arguments only once, so they need to be assigned before Name
        /// or QualifiedName is first read.
        /// </summary>
        public TypeData[] GenericArguments;
        
        public override TypeId TypeId
        {
            get { return TypeId.GenericType; }
        }
        
        public bool HasGenericArguments
        {
            get { return GenericArguments != null && this.GenericArguments.Length > 0; }
        }
        
        public GenericTypeData(TypeData elementType) : base(elementType)
        {
        }
        
        public override string Name
        {
            get
            {
                return base.Name + this.BuildQualifier();
            }

            set { throw new NotSupportedException(); }
        }

        public override string QualifiedName
        {
            get
            {
                return this.Name + ", " + this.Assembly.Name;
            }
        }

        /// <summary>
        /// Each argument's qualified name is put in its own brackets, and the whole list sits in an
        /// outer pair. For example, element "Map`2" with arguments "K, A" and "V, A" gives
        /// "Map`2[[K, A],[V, A]]". With no arguments the suffix is empty.
        /// </summary>
        private string BuildQualifier()
        {
            if (this._cachedName == null)
            {
                StringBuilder builder = new StringBuilder();

                if (this.HasGenericArguments)
                {
                    builder.Append("[");
                    
                    for (int i = 0; i < this.GenericArguments.Length; i++)
                    {
                        if (i > 0)
                            builder.Append(",");

                        builder.Append("[");
                        builder.Append(this.GenericArguments[i].QualifiedName);
                        builder.Append("]");
                    }

                    builder.Append("]");
                }

                this._cachedName = builder.ToString();
            }
            
            return this._cachedName;
        }
    }
    
    public sealed class PointerTypeData : TypeSpecData
    {
        public PointerTypeData(TypeData type) : base(type)
        {
        }

        public override TypeId TypeId
        {
            get { return TypeId.PointerType; }
        }

        public override string Name
        {
            get { return base.Name + "*"; }
        }

        public override string QualifiedName
        {
            // For example, element "Foo" in assembly "A" gives "Foo*, A".
            get { return base.Name + "*, " + this.Assembly.Name; }
        }
    }
    
    public sealed class ReferenceTypeData : TypeSpecData
    {
        public ReferenceTypeData(TypeData type) : base(type)
        {
        }

        public override TypeId TypeId
        {
            get { return TypeId.ReferenceType; }
        }

        public override string Name
        {
            get { return base.Name + "&"; }
        }

        public override string QualifiedName
        {
            // For example, element "Foo" in assembly "A" gives "Foo&, A".
            get { return base.Name + "&, " + this.Assembly.Name; }
        }
    }

    /// <summary>
    /// The values are given explicitly, and the TypeId overrides return these tags to name each
    /// kind of type.
    /// </summary>
    public enum TypeId
    {
        Type = 0,
        GenericType = 1,
        PointerType = 2,
        ArrayType = 3,
        ReferenceType = 4
    }
}
