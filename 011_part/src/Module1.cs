/*
 * Small helpers that work on raw unmanaged memory through pointer arithmetic. Two-word
 * reference-counted handles (object pointer in the first 4-byte word, count pointer in the second)
 * are zeroed, moved, swapped, reset and released through ReleaseRef. In-place element constructors
 * write a value into a caller-supplied slot inside a try/finally that deletes the slot if
 * construction throws. String helpers measure NUL-terminated narrow or wide text and hand the
 * length to Assign. A few methods drive NciAccess/SensorNci locking through Win32 events and a
 * critical section, and many others are identity or no-op helpers that keep no state.
 */
using System;
using System.Runtime.InteropServices;
using ElriRo;

internal partial class Module1
{

    /// <summary>
    /// Zeroes both 4-byte words of _This so the target starts as an empty handle before
    /// ConstructFromMoved fills it from _Other; _Tag is only forwarded, and _This is returned for
    /// chaining.
    /// </summary>
    internal unsafe static std.nl* dzg(std.nl* _This, std.sf* _Other, std._Dynamic_tag* _Tag)
    {
        *(int*)_This = 0;
        *(int*)((nint)_This + 4) = 0;
        ConstructFromMoved((std.no*)_This, (std.sy*)_Other, _Tag);
        return _This;
    }

    /// <summary>
    /// Returns null whatever _This points to; the argument is never read.
    /// </summary>
    internal unsafe static nci.TxData* dzi(nci.TxData* _This)
    {
        return default;
    }

    /// <summary>
    /// Returns _This unchanged; _Iter is not read.
    /// </summary>
    internal unsafe static std.bidirectional_iterator_tag* dzk(std.bidirectional_iterator_tag* _This, std.rv* _Iter)
    {
        return _This;
    }

    /// <summary>
    /// Always reports true without reading either argument; the bool is marshalled as a single
    /// byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool dzn(std.sv* _Left, std.sv* _Right)
    {
        return true;
    }

    internal unsafe static char** dzp(char** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Builds a default tag value and forwards _First, _Last, _Dest and _Al to CopyNonscalar with 0
    /// as the extra argument; the result is whatever CopyNonscalar returns.
    /// </summary>
    internal unsafe static nci.TxData* dzq(nci.TxData* _First, nci.TxData* _Last, nci.TxData* _Dest, std.fp* _Al)
    {
        std._Nonscalar_ptr_iterator_tag _Nonscalar_ptr_iterator_tag_1 = default;
        return CopyNonscalar(_First, _Last, _Dest, _Al, 0, _Nonscalar_ptr_iterator_tag_1);
    }

    internal unsafe static void dzr(std.tc* _Al, std.tb** _Ptr)
    {
    }

    /// <summary>
    /// Exchanges the two pointer values through a temporary, e.g. *_Left = A and *_Right = B become
    /// B and A.
    /// </summary>
    internal unsafe static void dzs(std.st** _Left, std.st** _Right)
    {
        std.st* _Tmp;
        _Tmp = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp;
    }

    internal unsafe static uint* dzt(uint* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void dzu(std.tf* _Al, std.st** _Ptr)
    {
    }

    internal unsafe static Classifier** dzv(Classifier** _Arg)
    {
        return _Arg;
    }

    internal unsafe static void dzw(std.tc* _Al, uint* _Ptr)
    {
    }

    internal unsafe static sbyte* dzx(sbyte* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Releases the count word at offset 8 (past a leading 4-byte field and the handle's object
    /// pointer) when it is nonzero; the slot is neither zeroed nor freed, so it must run once per
    /// constructed element.
    /// </summary>
    internal unsafe static void dzy(std.tf* _Al, std.si* _Ptr)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_Ptr + 4 + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
    }

    internal unsafe static std.tb** dzz(std.tb** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Stores a copy of *_V0 into the slot at _Ptr, skipping the store when _Ptr is null.
    /// </summary>
    internal unsafe static void eaa(std.tc* _Al, std.tb** _Ptr, std.tb** _V0)
    {
        std.tb** _Constructed;
        bool _Success;
        _Constructed = _Ptr;
        _Success = false;
        try
        {
            if (_Ptr != default)
            {
                *_Ptr = *_V0;
            }

            // _Success only becomes true if the store finished, so the finally block below deletes
            // the slot only when an exception escaped the try.
            _Success = true;
        }
        finally
        {
            if (!_Success)
            {
                delete((void*)_Constructed, (void*)_Ptr);
            }
        }
    }

    internal unsafe static std.st** eab(std.st** _Arg)
    {
        return _Arg;
    }

    internal unsafe static void eac(std.tf* _Al, std.st** _Ptr, std.st** _V0)
    {
        std.st** _Constructed;
        bool _Success;
        _Constructed = _Ptr;
        _Success = false;
        try
        {
            if (_Ptr != default)
            {
                *_Ptr = *_V0;
            }

            _Success = true;
        }
        finally
        {
            if (!_Success)
            {
                delete((void*)_Constructed, (void*)_Ptr);
            }
        }
    }

    /// <summary>
    /// Hands x to the C runtime free, so x must come from the malloc family or be null.
    /// </summary>
    internal unsafe static void ead(char* x)
    {
        free((void*)x);
    }

    /// <summary>
    /// Passes the address 16 bytes into _Rootnode to a_range_ctor; the two tag values only pick
    /// this overload and are never read.
    /// </summary>
    internal unsafe static std.st* eag(std.sg* _This, std.st* _Rootnode, std.rx _Tag1, std.rx _Tag2)
    {
        return a_range_ctor((std.sl*)_This, (std.si*)((nint)_Rootnode + 16));
    }

    /// <summary>
    /// Compares only the first 4-byte word of each iterator and returns true when they differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool eai(std.rv* _This, std.rv* _Right)
    {
        return *(int*)_This != *(int*)_Right;
    }

    /// <summary>
    /// Releases the count currently at offset 4 if nonzero, then stores the new count and object
    /// pointer; _Other_rep is not incremented here, so the caller hands its reference over.
    /// </summary>
    internal unsafe static void eap(std.lb* _This, SensorStatus* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_This + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
        *(std._Ref_count_base**)((nint)_This + 4) = _Other_rep;
        *(SensorStatus**)_This = _Other_ptr;
    }

    /// <summary>
    /// Returns the pointer stored in the first word without checking it.
    /// </summary>
    internal unsafe static std.tb* eaq(std.sa* _This)
    {
        return *(std.tb**)_This;
    }

    internal unsafe static nci.TxData* eau(nci.TxData* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same forwarding as eag but to a_range_insert; the tag values again only select the overload.
    /// </summary>
    internal unsafe static std.st* eav(std.sg* _This, std.st* _Rootnode, std.rw _Tag1, std.rx _Tag2)
    {
        return a_range_insert((std.sl*)_This, (std.si*)((nint)_Rootnode + 16));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool eaw(std.tf* _Left, std.tf* _Right)
    {
        return true;
    }

    internal unsafe static void eay(std.tc* _Al, std.tb** _Ptr)
    {
    }

    internal unsafe static std.st** eaz(std.st** _Arg)
    {
        return _Arg;
    }

    internal unsafe static void eba(std.tf* _Al, std.st** _Ptr)
    {
    }

    internal unsafe static void ebb(std.tc* _Al, uint* _Ptr)
    {
    }

    /// <summary>
    /// Same release as dzy: the count at offset 8 is released only when nonzero, and the slot is
    /// left as is.
    /// </summary>
    internal unsafe static void ebc(std.tf* _Al, std.si* _Ptr)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_Ptr + 4 + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
    }

    internal unsafe static void ebd(std.tc* _Al, std.tb** _Ptr, std.tb** _V0)
    {
        std.tb** _Constructed;
        bool _Success;
        _Constructed = _Ptr;
        _Success = false;
        try
        {
            if (_Ptr != default)
            {
                *_Ptr = *_V0;
            }

            _Success = true;
        }
        finally
        {
            if (!_Success)
            {
                delete((void*)_Constructed, (void*)_Ptr);
            }
        }
    }

    internal unsafe static void ebe(std.tf* _Al, std.st** _Ptr, std.st** _V0)
    {
        std.st** _Constructed;
        bool _Success;
        _Constructed = _Ptr;
        _Success = false;
        try
        {
            if (_Ptr != default)
            {
                *_Ptr = *_V0;
            }

            _Success = true;
        }
        finally
        {
            if (!_Success)
            {
                delete((void*)_Constructed, (void*)_Ptr);
            }
        }
    }

    internal unsafe static std.si* ebg(std.si* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// First releases the element's count at offset 8, then frees the memory only when bit 0 of
    /// _Flags is set (flags 1 frees, 0 only tears down); _Obj is returned either way and must not
    /// be dereferenced after a free.
    /// </summary>
    internal unsafe static void* ebi(std.si* _Obj, uint _Flags)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_Obj + 4 + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
        if ((_Flags & 0x01) != 0)
        {
            delete((void*)_Obj);
        }

        return _Obj;
    }

    internal unsafe static void ebj(std.si* _Ptr)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_Ptr + 4 + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
    }

    /// <summary>
    /// Releases the count at offset 4, then zeroes both words; because ReleaseRef is skipped for 0,
    /// a second call on the emptied handle does nothing.
    /// </summary>
    internal unsafe static void cyr(std.no* _This)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_This + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
        *(int*)((nint)_This + 4) = 0;
        *(int*)_This = 0;
    }

    /// <summary>
    /// Frees the node memory directly; no value inside it is torn down here.
    /// </summary>
    internal unsafe static void ebn(std.sl* _This, std.st* _Pnode)
    {
        delete((void*)_Pnode);
    }

    /// <summary>
    /// Returns the same fixed constant whatever the argument; ebu, ebv and ebw return this same
    /// value.
    /// </summary>
    internal unsafe static uint ebt(std.se* _This)
    {
        return 357913941u;
    }

    internal unsafe static uint ebu(std.sq* _This)
    {
        return 357913941u;
    }

    internal unsafe static uint ebv(std.tc* _Al)
    {
        return 357913941u;
    }

    internal unsafe static uint ebw(std.tc* _This)
    {
        return 357913941u;
    }

    internal unsafe static uint* ebx(uint* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copy-constructs an element in place: the first word is copied as is, then the handle
    /// starting at offset 4 is copied by h_Construct_by_copy; a null _Ptr skips both steps.
    /// </summary>
    internal unsafe static void ecb(std.sv* _Al, std.si* _Ptr, std.si* _V0)
    {
        std.si* _Constructed;
        bool _Success;
        _Constructed = _Ptr;
        _Success = false;
        try
        {
            if (_Ptr != default)
            {
                *(int*)_Ptr = *(int*)_V0;
                h_Construct_by_copy((std.sy*)((nint)_Ptr + 4), (std.sy*)((nint)_V0 + 4));
            }

            _Success = true;
        }
        finally
        {
            if (!_Success)
            {
                delete((void*)_Constructed, (void*)_Ptr);
            }
        }
    }

    internal unsafe static void ecc(std.sq* _Al, uint* _Ptr, uint* _V0)
    {
        uint* _Constructed;
        bool _Success;
        _Constructed = _Ptr;
        _Success = false;
        try
        {
            if (_Ptr != default)
            {
                *_Ptr = *_V0;
            }

            _Success = true;
        }
        finally
        {
            if (!_Success)
            {
                delete((void*)_Constructed, (void*)_Ptr);
            }
        }
    }

    internal unsafe static std.si* ecd(std.si* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Move-constructs an element in place: copies the first word, zeroes the target handle at
    /// offset 4 so it starts empty, then lets h_Move_construct_from take the handle from _V0 + 4.
    /// </summary>
    internal unsafe static void ece(std.sv* _Al, std.si* _Ptr, std.si* _V0)
    {
        std.si* _Constructed;
        std.sf* _Fancy_ptr;
        bool _Success;
        _Constructed = _Ptr;
        _Success = false;
        try
        {
            if (_Ptr != default)
            {
                *(int*)_Ptr = *(int*)_V0;
                _Fancy_ptr = (std.sf*)((nint)_Ptr + 4);
                *(int*)_Fancy_ptr = 0;
                *(int*)((nint)_Fancy_ptr + 4) = 0;
                h_Move_construct_from((std.sy*)_Fancy_ptr, (std.sy*)((nint)_V0 + 4));
            }

            _Success = true;
        }
        finally
        {
            if (!_Success)
            {
                delete((void*)_Constructed, (void*)_Ptr);
            }
        }
    }

    internal unsafe static nci.TxData* ecf(nci.TxData* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same copy construction as ecb for the other allocator type.
    /// </summary>
    internal unsafe static void ech(std.tf* _Al, std.si* _Ptr, std.si* _V0)
    {
        std.si* _Constructed;
        bool _Success;
        _Constructed = _Ptr;
        _Success = false;
        try
        {
            if (_Ptr != default)
            {
                *(int*)_Ptr = *(int*)_V0;
                h_Construct_by_copy((std.sy*)((nint)_Ptr + 4), (std.sy*)((nint)_V0 + 4));
            }

            _Success = true;
        }
        finally
        {
            if (!_Success)
            {
                delete((void*)_Constructed, (void*)_Ptr);
            }
        }
    }

    internal unsafe static void eci(std.tc* _Al, uint* _Ptr, uint* _V0)
    {
        uint* _Constructed;
        bool _Success;
        _Constructed = _Ptr;
        _Success = false;
        try
        {
            if (_Ptr != default)
            {
                *_Ptr = *_V0;
            }

            _Success = true;
        }
        finally
        {
            if (!_Success)
            {
                delete((void*)_Constructed, (void*)_Ptr);
            }
        }
    }

    /// <summary>
    /// Same move construction as ece for the other allocator type.
    /// </summary>
    internal unsafe static void ecj(std.tf* _Al, std.si* _Ptr, std.si* _V0)
    {
        std.si* _Constructed;
        std.sf* _Fancy_ptr;
        bool _Success;
        _Constructed = _Ptr;
        _Success = false;
        try
        {
            if (_Ptr != default)
            {
                *(int*)_Ptr = *(int*)_V0;
                _Fancy_ptr = (std.sf*)((nint)_Ptr + 4);
                *(int*)_Fancy_ptr = 0;
                *(int*)((nint)_Fancy_ptr + 4) = 0;
                h_Move_construct_from((std.sy*)_Fancy_ptr, (std.sy*)((nint)_V0 + 4));
            }

            _Success = true;
        }
        finally
        {
            if (!_Success)
            {
                delete((void*)_Constructed, (void*)_Ptr);
            }
        }
    }

    internal unsafe static void ecl(std.tf* _Al, std.si* _Ptr, std.si* _V0)
    {
        std.si* _Constructed_1;
        bool _Success_1;
        _Constructed_1 = _Ptr;
        _Success_1 = false;
        try
        {
            if (_Ptr != default)
            {
                *(int*)_Ptr = *(int*)_V0;
                h_Construct_by_copy((std.sy*)((nint)_Ptr + 4), (std.sy*)((nint)_V0 + 4));
            }

            _Success_1 = true;
        }
        finally
        {
            if (!_Success_1)
            {
                delete((void*)_Constructed_1, (void*)_Ptr);
            }
        }
    }

    internal unsafe static void ecm(std.tc* _Al, uint* _Ptr, uint* _V0)
    {
        uint* _Constructed_1;
        bool _Success_1;
        _Constructed_1 = _Ptr;
        _Success_1 = false;
        try
        {
            if (_Ptr != default)
            {
                *_Ptr = *_V0;
            }

            _Success_1 = true;
        }
        finally
        {
            if (!_Success_1)
            {
                delete((void*)_Constructed_1, (void*)_Ptr);
            }
        }
    }

    internal unsafe static void ecn(std.tf* _Al, std.si* _Ptr, std.si* _V0)
    {
        std.si* _Constructed_1;
        std.sf* _Fancy_ptr_1;
        bool _Success_1;
        _Constructed_1 = _Ptr;
        _Success_1 = false;
        try
        {
            if (_Ptr != default)
            {
                *(int*)_Ptr = *(int*)_V0;
                _Fancy_ptr_1 = (std.sf*)((nint)_Ptr + 4);
                *(int*)_Fancy_ptr_1 = 0;
                *(int*)((nint)_Fancy_ptr_1 + 4) = 0;
                h_Move_construct_from((std.sy*)_Fancy_ptr_1, (std.sy*)((nint)_V0 + 4));
            }

            _Success_1 = true;
        }
        finally
        {
            if (!_Success_1)
            {
                delete((void*)_Constructed_1, (void*)_Ptr);
            }
        }
    }

    /// <summary>
    /// Copy construction without the null check or try/finally, so _Ptr must be a valid slot;
    /// _Unused is not read.
    /// </summary>
    internal unsafe static std.si* eco(std.si* _Ptr, std.si* _Right, void** _Unused)
    {
        *(int*)_Ptr = *(int*)_Right;
        h_Construct_by_copy((std.sy*)((nint)_Ptr + 4), (std.sy*)((nint)_Right + 4));
        return _Ptr;
    }

    /// <summary>
    /// Move construction without a null check: the target handle is zeroed before
    /// h_Move_construct_from so it never starts with leftover words.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static std.si* ecp(std.si* _Ptr, std.si* _Right)
    {
        std.sf* _Fancy_ptr_2;
        *(int*)_Ptr = *(int*)_Right;
        _Fancy_ptr_2 = (std.sf*)((nint)_Ptr + 4);
        *(int*)_Fancy_ptr_2 = 0;
        *(int*)((nint)_Fancy_ptr_2 + 4) = 0;
        h_Move_construct_from((std.sy*)_Fancy_ptr_2, (std.sy*)((nint)_Right + 4));
        return _Ptr;
    }

    internal unsafe static uint* ecq(uint* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns the current time from the C runtime _time64, which also writes it to *_Time when
    /// _Time is not null.
    /// </summary>
    internal unsafe static long ecz(long* _Time)
    {
        return _time64(_Time);
    }

    /// <summary>
    /// Treats the ping command as a SensorCommand and tears it down through DestroySensorCommand;
    /// the memory itself is not freed here.
    /// </summary>
    internal unsafe static void edc(SysPingCmd* x)
    {
        DestroySensorCommand((SensorCommand*)x);
    }

    /// <summary>
    /// Clears both words of the iterator base so it starts unattached; returns _This.
    /// </summary>
    internal unsafe static std._Iterator_base12* can(std._Iterator_base12* _This)
    {
        *(int*)_This = 0;
        *(int*)((nint)_This + 4) = 0;
        return _This;
    }

    internal unsafe static void edn(std._Iterator_base12* _This)
    {
    }

    internal unsafe static long edp(long* _Time)
    {
        return _time64(_Time);
    }

    /// <summary>
    /// Copies s into a freshly allocated ANSI buffer, counts its bytes up to the terminating NUL
    /// and passes buffer and length to Assign, freeing the buffer afterwards. For "abc" the scan
    /// stops on the NUL three bytes in, giving n_len 3; an empty string gives 0 straight away.
    /// </summary>
    internal unsafe static void MarshalString(string s, std.cq* os)
    {
        var p = Marshal.StringToHGlobalAnsi(s);
        sbyte* cstr = (sbyte*)p.ToPointer();

        uint n_len;
        if (*cstr == 0)
            n_len = 0;
        else
        {
            sbyte* n_ch;

            n_ch = cstr;
            // The first byte is already known to be nonzero, so the scan starts by stepping past
            // it.
            do
                n_ch = (sbyte*)((nint)n_ch + 1);
            while (*n_ch != 0);

            n_len = (uint)((int)((nint)n_ch - (nint)cstr));
        }
        Assign(os, cstr, n_len);
        // The buffer is freed right after Assign, so os must not keep a pointer to cstr.
        Marshal.FreeHGlobal(p);
    }

    /// <summary>
    /// Tears down the Sage through DestroySage, then frees its memory only when bit 0 of _Flags is
    /// set; _Obj is returned either way.
    /// </summary>
    internal unsafe static void* edq(ElriRo.Sage* _Obj, uint _Flags)
    {
        DestroySage(_Obj);
        if ((_Flags & 0x01) != 0)
        {
            delete((void*)_Obj);
        }

        return _Obj;
    }

    /// <summary>
    /// Zeroes the words at offsets 16 and 20 before calling _Tidy with false and 0, then returns
    /// _This.
    /// </summary>
    internal unsafe static std.cq* ces(std.cq* _This)
    {
        *(int*)((nint)_This + 16) = 0;
        *(int*)((nint)_This + 20) = 0;
        _Tidy(_This, false, 0);
        return _This;
    }

    /// <summary>
    /// Measures the NUL-terminated _Ptr the same way as MarshalString and returns Assign's result;
    /// _Ptr is dereferenced at once, so it must not be null.
    /// </summary>
    internal unsafe static std.cq* edr(std.cq* _Left, sbyte* _Ptr)
    {
        uint n_len_1;
        if (*_Ptr == 0)
        {
            n_len_1 = 0;
        }
        else
        {
            sbyte* n_ch_2;

            n_ch_2 = _Ptr;
            do
                n_ch_2 = (sbyte*)((nint)n_ch_2 + 1);
            while (*n_ch_2 != 0);

            n_len_1 = (uint)((int)((nint)n_ch_2 - (nint)_Ptr));
        }
        return Assign(_Left, _Ptr, n_len_1);
    }

    /// <summary>
    /// Empties the target's two words, then MoveResultPtr takes over _Other's handle.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static std.ub* eds(std.ub* _Ptr, std.ub* _Other)
    {
        *(int*)_Ptr = 0;
        *(int*)((nint)_Ptr + 4) = 0;
        MoveResultPtr((std.uf*)_Ptr, (std.uf*)_Other);
        return _Ptr;
    }

    internal unsafe static void edt(std.ub* _This)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_This + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
    }

    /// <summary>
    /// Returns the object pointer from the first word of the handle.
    /// </summary>
    internal unsafe static std.uc* edu(std.ub* _This)
    {
        return *(std.uc**)_This;
    }

    internal unsafe static void edz(std.ko* _This)
    {
        DestroyPtrKz((std.kz*)_This);
    }

    internal unsafe static std.ly* eea(std.ly* _Ptr)
    {
        *(int*)_Ptr = 0;
        *(int*)((nint)_Ptr + 4) = 0;
        return _Ptr;
    }

    internal unsafe static CalranexSweepEvent* eec(std.ly* _This)
    {
        return *(CalranexSweepEvent**)_This;
    }

    /// <summary>
    /// Writes the first word of _This (its start pointer) into _Result and returns _Result.
    /// </summary>
    internal unsafe static std.ud* eed(std.uc* _This, std.ud* _Result)
    {
        *(int*)_Result = *(int*)_This;
        return _Result;
    }

    /// <summary>
    /// Writes the second word of _This (its end pointer) into _Result.
    /// </summary>
    internal unsafe static std.ud* eee(std.uc* _This, std.ud* _Result)
    {
        *(int*)_Result = *(int*)((nint)_This + 4);
        return _Result;
    }

    /// <summary>
    /// Subtracts the first word from the second as plain integers: words 1000 and 1016 give 16; a
    /// second word below the first wraps to a large value after the uint cast.
    /// </summary>
    internal unsafe static uint eef(std.uc* _This)
    {
        return (uint)((int)(*(int*)((nint)_This + 4) - *(int*)_This));
    }

    internal unsafe static sbyte* eeg(std.ud* _This)
    {
        return *(sbyte**)_This;
    }

    /// <summary>
    /// Pre-increment: bumps the stored pointer by one byte in place and returns the same iterator.
    /// </summary>
    internal unsafe static std.ud* eeh(std.ud* _This)
    {
        *(int*)_This = *(int*)_This + 1;
        return _This;
    }

    /// <summary>
    /// Iterators are unequal when their first words differ; efa is the matching equality test.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool eei(std.ue* _This, std.ue* _Right)
    {
        return *(int*)_This != *(int*)_Right;
    }

    internal unsafe static void eek(std.kp* _This)
    {
        DestroyPtrKy((std.ky*)_This);
    }

    /// <summary>
    /// Empties the target's two words before MoveInterfererPtr moves _Other's handle into it.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static std.kf* eel(std.kf* _Ptr, std.kf* _Other)
    {
        *(int*)_Ptr = 0;
        *(int*)((nint)_Ptr + 4) = 0;
        MoveInterfererPtr((std.kg*)_Ptr, (std.kg*)_Other);
        return _Ptr;
    }

    internal unsafe static void een(std.kq* _This)
    {
        DestroyPtrLa((std.la*)_This);
    }

    /// <summary>
    /// Same empty-then-move step as eel, through MoveSmcAqPtr.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static std.kd* eeo(std.kd* _Ptr, std.kd* _Other)
    {
        *(int*)_Ptr = 0;
        *(int*)((nint)_Ptr + 4) = 0;
        MoveSmcAqPtr((std.ke*)_Ptr, (std.ke*)_Other);
        return _Ptr;
    }

    internal unsafe static std.uf* eep(std.uf* _Ptr)
    {
        *(int*)_Ptr = 0;
        *(int*)((nint)_Ptr + 4) = 0;
        return _Ptr;
    }

    internal unsafe static std.uc* eeq(std.uf* _This)
    {
        return *(std.uc**)_This;
    }

    internal unsafe static void eer(std.uf* _This)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_This + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
    }

    /// <summary>
    /// Empties the target's two words before MoveEventPtr moves _Other's handle into it.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static std.ly* eea(std.ly* _Ptr, std.ly* _Other)
    {
        *(int*)_Ptr = 0;
        *(int*)((nint)_Ptr + 4) = 0;
        MoveEventPtr((std.nd*)_Ptr, (std.nd*)_Other);
        return _Ptr;
    }

    /// <summary>
    /// Swaps both words of the two handles; no count is released or added, so ownership is just
    /// exchanged.
    /// </summary>
    internal unsafe static void eeu(std.ly* _This, std.ly* _Other)
    {
        CalranexSweepEvent* _Temp;
        std._Ref_count_base* _Temp2;
        _Temp2 = *(std._Ref_count_base**)((nint)_This + 4);
        *(int*)((nint)_This + 4) = *(int*)((nint)_Other + 4);
        *(std._Ref_count_base**)((nint)_Other + 4) = _Temp2;
        _Temp = *(CalranexSweepEvent**)_This;
        *(int*)_This = *(int*)_Other;
        *(CalranexSweepEvent**)_Other = _Temp;
    }

    internal unsafe static std.nd* eev(std.nd* _Ptr)
    {
        *(int*)_Ptr = 0;
        *(int*)((nint)_Ptr + 4) = 0;
        return _Ptr;
    }

    internal unsafe static CalranexSweepEvent* eew(std.nd* _This)
    {
        return *(CalranexSweepEvent**)_This;
    }

    /// <summary>
    /// Stores _Parg as the iterator's position; _Pvector is ignored.
    /// </summary>
    internal unsafe static std.ud* eex(std.ud* _Ptr, sbyte* _Parg, std._Container_base0* _Pvector)
    {
        *(sbyte**)_Ptr = _Parg;
        return _Ptr;
    }

    internal unsafe static sbyte* eey(std.ue* _This)
    {
        return *(sbyte**)_This;
    }

    internal unsafe static std.ue* eez(std.ue* _This)
    {
        *(int*)_This = *(int*)_This + 1;
        return _This;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool efa(std.ue* _This, std.ue* _Right)
    {
        return *(int*)_This == *(int*)_Right;
    }

    internal unsafe static std.kg* efd(std.kg* _Ptr)
    {
        *(int*)_Ptr = 0;
        *(int*)((nint)_Ptr + 4) = 0;
        return _Ptr;
    }

    internal unsafe static std.ke* efg(std.ke* _Ptr)
    {
        *(int*)_Ptr = 0;
        *(int*)((nint)_Ptr + 4) = 0;
        return _Ptr;
    }

    internal unsafe static void efh(std.ug* _This)
    {
    }

    internal unsafe static void efi(std.uh* _This)
    {
    }

    internal unsafe static void efj(std.ui* _This)
    {
    }

    internal unsafe static void efk(std.uj* _This)
    {
    }

    internal unsafe static void efl(std.uk* _This)
    {
    }

    internal unsafe static void efm(std.ul* _This)
    {
    }

    /// <summary>
    /// Same two-word swap as eeu for this handle type; counts are left untouched.
    /// </summary>
    internal unsafe static void efo(std.nd* _This, std.nd* _Right)
    {
        CalranexSweepEvent* _Temp_1;
        std._Ref_count_base* _Temp2_1;
        _Temp2_1 = *(std._Ref_count_base**)((nint)_This + 4);
        *(int*)((nint)_This + 4) = *(int*)((nint)_Right + 4);
        *(std._Ref_count_base**)((nint)_Right + 4) = _Temp2_1;
        _Temp_1 = *(CalranexSweepEvent**)_This;
        *(int*)_This = *(int*)_Right;
        *(CalranexSweepEvent**)_Right = _Temp_1;
    }

    internal unsafe static std.ue* efp(std.ue* _Ptr, sbyte* _Parg, std._Container_base0* _Pvector)
    {
        *(sbyte**)_Ptr = _Parg;
        return _Ptr;
    }

    /// <summary>
    /// Does nothing; neither iterator is changed.
    /// </summary>
    internal unsafe static void efq(std.ue* _This, std.ue* _Other)
    {
    }

    /// <summary>
    /// Forwards to GetEventPtr after reinterpreting the wrapper pointer; efu and efv do the same
    /// for the interferer and SmcAq handles.
    /// </summary>
    internal unsafe static std.ly* eft(std.ug* _This)
    {
        return GetEventPtr((std.uj*)_This);
    }

    internal unsafe static std.kf* efu(std.uh* _This)
    {
        return GetInterfererPtr((std.uk*)_This);
    }

    internal unsafe static std.kd* efv(std.ui* _This)
    {
        return GetSmcAqPtr((std.ul*)_This);
    }

    internal unsafe static void egm(std.um* _This)
    {
    }

    internal unsafe static void egn(std.un* _This)
    {
    }

    internal unsafe static void ego(std.uo* _This)
    {
    }

    internal unsafe static void egs(CalranexSweepEvent** _Left, CalranexSweepEvent** _Right)
    {
        CalranexSweepEvent* _Tmp_1;
        _Tmp_1 = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp_1;
    }

    /// <summary>
    /// Reset pattern: releases the old count if nonzero before storing the new count and pointer,
    /// so the previous reference is dropped and the caller's reference is taken over.
    /// </summary>
    internal unsafe static void eha(std.uf* _This, std.uc* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_This + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
        *(std._Ref_count_base**)((nint)_This + 4) = _Other_rep;
        *(std.uc**)_This = _Other_ptr;
    }

    /// <summary>
    /// Same reset sequence as eha for the event handle.
    /// </summary>
    internal unsafe static void ehb(std.nd* _This, CalranexSweepEvent* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_This + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
        *(std._Ref_count_base**)((nint)_This + 4) = _Other_rep;
        *(CalranexSweepEvent**)_This = _Other_ptr;
    }

    internal unsafe static void ehc(std.kg* _This, InterfererEventData* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_This + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
        *(std._Ref_count_base**)((nint)_This + 4) = _Other_rep;
        *(InterfererEventData**)_This = _Other_ptr;
    }

    internal unsafe static void ehd(std.ke* _This, SmcAqData* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_This + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
        *(std._Ref_count_base**)((nint)_This + 4) = _Other_rep;
        *(SmcAqData**)_This = _Other_ptr;
    }

    internal unsafe static CalranexSweepEvent** ehg(CalranexSweepEvent** _Arg)
    {
        return _Arg;
    }

    internal unsafe static long ehh(long* _Time)
    {
        return _time64(_Time);
    }

    /// <summary>
    /// Tidies the wide string at offset 24 of the status with true and 0; x itself is not freed.
    /// </summary>
    internal unsafe static void ehi(SensorStatus* x)
    {
        _TidyWide((std.db*)((nint)x + 24), true, 0);
    }

    /// <summary>
    /// Clears the byte at offset 36, signals the event whose handle is at offset 28 when the word
    /// at offset 40 is nonzero, and only then leaves the critical section at offset 4, so the
    /// signal happens while the lock is still held.
    /// </summary>
    internal unsafe static void eho(NciAccess* _This)
    {
        *((byte*)_This + 36) = 0;
        if (*(int*)((nint)_This + 40) != 0)
        {
            SetEvent(((void*)*(int*)((nint)_This + 28)));
        }

        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)_This + 4));
    }

    /// <summary>
    /// Resets the event whose handle is stored at offset 32 to the non-signalled state.
    /// </summary>
    internal unsafe static void ehp(NciAccess* _This)
    {
        ResetEvent(((void*)*(int*)((nint)_This + 32)));
    }

    /// <summary>
    /// Blocks with an infinite timeout (0xFFFFFFFF) on the event at offset 32; the wait result is
    /// discarded.
    /// </summary>
    internal unsafe static void ehq(NciAccess* _This)
    {
        _ = WaitForSingleObject(((void*)*(int*)((nint)_This + 32)), 0xFFFFFFFF);
    }

    /// <summary>
    /// Null-safe disposal: tidies the wide string at offset 24, then frees the status; a null pStat
    /// does nothing.
    /// </summary>
    internal unsafe static void ehs(SensorStatus* pStat)
    {
        if (pStat != default)
        {
            _TidyWide((std.db*)((nint)pStat + 24), true, 0);
            delete((void*)pStat);
        }
    }

    /// <summary>
    /// Maps a null x to null and otherwise returns the address 48 bytes into x.
    /// </summary>
    internal unsafe static NciNSIConfigParams* eht(SensorNci* x)
    {
        nint _S_ptr_s_tmp_22;
        if (x != default)
        {
            _S_ptr_s_tmp_22 = (nint)x + 48;
        }
        else
        {
            _S_ptr_s_tmp_22 = 0;
        }

        return (NciNSIConfigParams*)(_S_ptr_s_tmp_22);
    }

    /// <summary>
    /// Tidies the wide string at offset 24, then frees _Obj only when bit 0 of _Flags is set.
    /// </summary>
    internal unsafe static void* ehu(SensorStatus* _Obj, uint _Flags)
    {
        _TidyWide((std.db*)((nint)_Obj + 24), true, 0);
        if ((_Flags & 0x01) != 0)
        {
            delete((void*)_Obj);
        }

        return _Obj;
    }

    /// <summary>
    /// The count word lives at offset 16 (12 + 4) of the data item; it is released when nonzero
    /// before the optional free on bit 0 of _Flags.
    /// </summary>
    internal unsafe static void* ehy(NciDataItem* _Obj, uint _Flags)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_Obj + 12 + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
        if ((_Flags & 0x01) != 0)
        {
            delete((void*)_Obj);
        }

        return _Obj;
    }

    internal unsafe static void ehz(NciDataItem* _Ptr)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_Ptr + 12 + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
    }

    /// <summary>
    /// Takes the event pointer out of offset 66196 and clears that slot, then runs the same unlock
    /// sequence as eho on the object at x + 4; DeleteEvent runs only after the critical section has
    /// been left, and only for a non-null pointer.
    /// </summary>
    internal unsafe static void eia(SensorNci* x)
    {
        SensorNci* _tmp1_1;
        SensorNciEvent* pDevEvent;
        pDevEvent = *(SensorNciEvent**)((nint)x + 66196);
        *(int*)((nint)x + 66196) = 0;
        _tmp1_1 = (SensorNci*)((byte*)x + 4);
        *((byte*)_tmp1_1 + 36) = 0;
        if (*(int*)((nint)_tmp1_1 + 40) != 0)
        {
            SetEvent(((void*)(*(int*)((nint)_tmp1_1 + 28))));
        }

        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)_tmp1_1 + 4));
        if (pDevEvent != default)
        {
            DeleteEvent(pDevEvent);
        }
    }

    /// <summary>
    /// Walks the singly linked list whose head is at offset 66216, following the next pointer in
    /// each item's first word until null, and clears the word at offset 4 of every item whose word
    /// at offset 8 matches pstream; no item is removed.
    /// </summary>
    internal unsafe static void eid(SensorNci* _This, SensorNciStream* pstream)
    {
        NciDataItem* _PDataItem;
        _PDataItem = *(NciDataItem**)((nint)_This + 66216);
        while (_PDataItem != default)
        {
            // The stored 32-bit word is zero-extended to pointer width before being compared with
            // pstream.
            if ((nint)(nuint)((uint)(*(int*)((nint)_PDataItem + 8))) == (nint)pstream)
            {
                *(int*)((nint)_PDataItem + 4) = 0;
            }

            _PDataItem = *(NciDataItem**)_PDataItem;

        }
    }

    /// <summary>
    /// Casts the untyped argument to SensorNci and runs NciDataLoop on it, so pthis must point to a
    /// SensorNci.
    /// </summary>
    internal unsafe static void nciDataLoopLaunch(void* pthis)
    {
        NciDataLoop(((SensorNci*)pthis));
    }

    /// <summary>
    /// Returns the 32-bit word at offset 348, reinterpreted as unsigned.
    /// </summary>
    internal unsafe static uint eif(SensorNci* _This)
    {
        return (uint)(*(int*)((nint)_This + 348));
    }

    /// <summary>
    /// Counts UTF-16 units up to the terminating zero by stepping 2 bytes at a time and halving the
    /// byte distance: for "ab" the distance is 4 bytes, giving 2; the three-argument overload then
    /// does the assignment.
    /// </summary>
    internal unsafe static std.db* eih(std.db* _This, char* _Ptr)
    {
        char* n_ch_1;
        uint n_ch_1_1;
        if (*(ushort*)_Ptr == 0)
        {
            n_ch_1_1 = 0;
        }
        else
        {
            n_ch_1 = _Ptr;
            do
                n_ch_1 = (char*)((nint)n_ch_1 + 2);
            while (*(short*)n_ch_1 != 0);

            n_ch_1_1 = (uint)((int)((nint)n_ch_1 - (nint)_Ptr) >> 1);
        }
        return eih(_This, _Ptr, n_ch_1_1);
    }

    /// <summary>
    /// Empties the target's two words before MoveStreamMsgPtr moves _Other's handle into it.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static std.ep* eii(std.ep* _Ptr, std.ep* _Other)
    {
        *(int*)_Ptr = 0;
        *(int*)((nint)_Ptr + 4) = 0;
        MoveStreamMsgPtr((std.fn*)_Ptr, (std.fn*)_Other);
        return _Ptr;
    }

    /// <summary>
    /// Zeroes both words first so BuyNode receives a cleared object, then stores the node it
    /// returns in the first word.
    /// </summary>
    internal unsafe static std.se* drg(std.se* _Ptr)
    {
        *(int*)_Ptr = 0;
        *(int*)((nint)_Ptr + 4) = 0;
        *(void**)_Ptr = BuyNode((std.sp*)_Ptr, 0, 0);
        return _Ptr;
    }

    internal unsafe static std.oa* eik(std.oa* _Ptr)
    {
        *(int*)_Ptr = 0;
        *(int*)((nint)_Ptr + 4) = 0;
        return _Ptr;
    }

    internal unsafe static void eil(std.oa* _This)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_This + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
    }

    /// <summary>
    /// Returns the stream message pointer held in the first word of the handle.
    /// </summary>
    internal unsafe static StreamMsg* eim(std.fn* _This)
    {
        return *(StreamMsg**)_This;
    }

    internal unsafe static std.so* ein(std.so* x)
    {
        return x;
    }

    internal unsafe static std.ob* eio(std.ob* _Ptr)
    {
        *(int*)_Ptr = 0;
        *(int*)((nint)_Ptr + 4) = 0;
        return _Ptr;
    }

    internal unsafe static void eip(std.ob* _This)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_This + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
    }

    internal unsafe static void eiv(std.uz* _This)
    {
    }

    /// <summary>
    /// Two-word swap of status handles; counts are left unchanged, so each side now owns the
    /// other's reference.
    /// </summary>
    internal unsafe static void eja(std.oa* _This, std.oa* _Other)
    {
        SensorStatus* _Temp_3;
        std._Ref_count_base* _Temp2_3;
        _Temp2_3 = *(std._Ref_count_base**)((nint)_This + 4);
        *(int*)((nint)_This + 4) = *(int*)((nint)_Other + 4);
        *(std._Ref_count_base**)((nint)_Other + 4) = _Temp2_3;
        _Temp_3 = *(SensorStatus**)_This;
        *(int*)_This = *(int*)_Other;
        *(SensorStatus**)_Other = _Temp_3;
    }

    /// <summary>
    /// Same swap as eja for the other handle type.
    /// </summary>
    internal unsafe static void ejb(std.ob* _This, std.ob* _Right)
    {
        SensorStatus* _Temp_4;
        std._Ref_count_base* _Temp2_4;
        _Temp2_4 = *(std._Ref_count_base**)((nint)_This + 4);
        *(int*)((nint)_This + 4) = *(int*)((nint)_Right + 4);
        *(std._Ref_count_base**)((nint)_Right + 4) = _Temp2_4;
        _Temp_4 = *(SensorStatus**)_This;
        *(int*)_This = *(int*)_Right;
        *(SensorStatus**)_Right = _Temp_4;
    }

    internal unsafe static void ejf(SensorStatus** _Left, SensorStatus** _Right)
    {
        SensorStatus* _Tmp_5;
        _Tmp_5 = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp_5;
    }

    internal unsafe static SensorStatus** ejh(SensorStatus** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reset pattern: the old count is released before _Rx and _Px are stored, so _Rx is taken over
    /// without an increment.
    /// </summary>
    internal unsafe static void ejo(std.oa* _This, SensorStatus* _Px, std._Ref_count_base* _Rx)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_This + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
        *(std._Ref_count_base**)((nint)_This + 4) = _Rx;
        *(SensorStatus**)_This = _Px;
    }

    internal unsafe static void ejp(std.ob* _This, SensorStatus* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        uint _Rep;
        _Rep = (uint)((*(int*)((nint)_This + 4)));
        if (_Rep != 0)
        {
            ReleaseRef(_Rep);
        }
        *(std._Ref_count_base**)((nint)_This + 4) = _Other_rep;
        *(SensorStatus**)_This = _Other_ptr;
    }

    /// <summary>
    /// Rounds up in double and narrows back to float, e.g. 1.2f gives 2.0 and then 2f; ceil(float)
    /// below does the same.
    /// </summary>
    internal unsafe static float ceilf(float _X)
    {
        float _Y_1;
        _Y_1 = (float)(ceil((double)(_X)));
        return _Y_1;
    }

    internal unsafe static float ceil(float _X)
    {
        float _Y_2;
        _Y_2 = (float)(ceil((double)(_X)));
        return _Y_2;
    }

    internal unsafe static std._Container_proxy* ejx(std._Container_proxy* _Ptr)
    {
        *(int*)_Ptr = 0;
        *(int*)((nint)_Ptr + 4) = 0;
        return _Ptr;
    }

    internal unsafe static long eka(long* _Time)
    {
        return _time64(_Time);
    }

    /// <summary>
    /// Clears only the word at offset 4; the pointers at offsets 0 and 8 are kept.
    /// </summary>
    internal unsafe static void ela(StreamState* _This)
    {
        *(int*)((nint)_This + 4) = 0;
    }

    /// <summary>
    /// Lays out the state as snci at offset 0, a zeroed word at offset 4 and mb at offset 8;
    /// returns _This.
    /// </summary>
    internal unsafe static StreamState* elb(StreamState* _This, SimpleNci* snci, MonitoredBand* mb)
    {
        *(SimpleNci**)_This = snci;
        *(int*)((nint)_This + 4) = 0;
        *(MonitoredBand**)((nint)_This + 8) = mb;
        return _This;
    }

    /// <summary>
    /// The stream state sits 16 bytes into this request type, while the request itself is passed as
    /// the NciStreamRequest at offset 0; elj and elp find their state at offset 12.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ele(DerivedInterfererRequest* _Request)
    {
        return HandleStreamRequest((StreamState*)((nint)_Request + 16), (NciStreamRequest*)_Request);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool elj(DerivedHwFftRequest* _Request)
    {
        return HandleStreamRequest((StreamState*)((nint)_Request + 12), (NciStreamRequest*)_Request);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool elp(DerivedSmcAqRequest* _Request)
    {
        return HandleStreamRequest((StreamState*)((nint)_Request + 12), (NciStreamRequest*)_Request);
    }
}
