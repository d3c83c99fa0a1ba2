/*
 * Low-level helpers over raw 32-bit memory layouts: each method reads, writes, swaps or allocates
 * words at fixed byte offsets, so a struct's layout is defined only by the offsets used here. Many
 * two-word objects keep an object pointer at offset 0 and a `_Ref_count_base` pointer at offset 4.
 * The constructors zero both words before calling a second helper, so that helper always starts
 * from an empty pair. Byte buffers keep begin, end and capacity-end words at offsets 0, 4 and 8.
 * The sized allocators share one pattern: a count of zero yields null, and an oversized count or a
 * failed `@new` calls `fdt`. Each allocator's limit keeps the byte total inside 32 bits.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using global::std;

internal partial class Module1
{
	/// <summary>
	/// Calls `elw` only when the event's int at offset 4 equals 1 and its int at offset 12 is
	/// nonzero. Any other combination, for example 1 with a zero at offset 12, leaves the request
	/// untouched.
	/// </summary>
	internal unsafe static void elt(DerivedMonBandRequest* a, NciEvent* evt)
	{
		if (*(int*)((long)evt + 4) == 1 && *(int*)((long)evt + 12) != 0)
		{
			elw(a);
		}
	}

	/// <summary>
	/// Each of these four getters returns one int field of the `SimpleNci`, reinterpreted as
	/// unsigned: offsets 20, 24, 28 and 32 in order.
	/// </summary>
	internal unsafe static uint emd(SimpleNci* a)
	{
		return (uint)(*(int*)((long)a + 20));
	}

	internal unsafe static uint eme(SimpleNci* a)
	{
		return (uint)(*(int*)((long)a + 24));
	}

	internal unsafe static uint emf(SimpleNci* a)
	{
		return (uint)(*(int*)((long)a + 28));
	}

	internal unsafe static uint emg(SimpleNci* a)
	{
		return (uint)(*(int*)((long)a + 32));
	}

	/// <summary>
	/// Clears the two-word `ub` pair embedded at offset 8 of the event, using the same zeroing as
	/// `eds`, and returns the event so calls can be chained.
	/// </summary>
	internal unsafe static CalranexSweepEvent* emu(CalranexSweepEvent* a)
	{
		ub* ptr = (ub*)((long)a + 8);
		*(int*)ptr = 0;
		*(int*)((long)ptr + 4) = 0;
		return a;
	}

	internal unsafe static void emx(SimpleNci* a)
	{
	}

	internal unsafe static ub* eds(ub* a)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		return a;
	}

	/// <summary>
	/// Zeroes both words first, so offset 4 is 0 when `erg` runs and `enb` reports true afterwards.
	/// Only offset 0 is then replaced by the node pointer that `erg` returns for null arguments.
	/// </summary>
	internal unsafe static km* emz(km* a)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		*(int*)a = (int)erg((kt*)a, null, null);
		return a;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool enb(km* a)
	{
		return *(int*)((long)a + 4) == 0;
	}

	internal unsafe static kn* enf(kn* a)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		return a;
	}

	/// <summary>
	/// Starts from an empty pair and lets `esu` fill it from `_Other`. Zeroing first means `esu`
	/// never sees leftover memory.
	/// </summary>
	[SpecialName]
	internal unsafe static kn* enf(kn* a, kn* _Other)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		esu((ku*)a, (ku*)_Other);
		return a;
	}

	/// <summary>
	/// Passes the offset-4 count-block word to `cch` only when it is nonzero, so an empty pair,
	/// such as one fresh from `enf`, makes no call.
	/// </summary>
	internal unsafe static void eng(kn* a)
	{
		uint num = (uint)(*(int*)((long)a + 4));
		if (num != 0)
		{
			cch(num);
		}
	}

	/// <summary>
	/// Returns the stored object pointer at offset 0 without touching the count block.
	/// </summary>
	internal unsafe static HwFftData* eni(kn* a)
	{
		return (HwFftData*)(*(int*)a);
	}

	internal unsafe static ki* cow(ki* a)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		return a;
	}

	internal unsafe static kj* cpa(kj* a)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		return a;
	}

	internal unsafe static kk* cpe(kk* a)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		return a;
	}

	/// <summary>
	/// The next six methods forward to the matching `la`, `kz` or `ky` helpers by reinterpreting
	/// the pointer, so the two types must share one layout.
	/// </summary>
	internal unsafe static kq* enj(kq* a)
	{
		eog((la*)a);
		return a;
	}

	internal unsafe static void enk(kq* a, kd* _Val)
	{
		eoh((la*)a, _Val);
	}

	internal unsafe static ko* enl(ko* a)
	{
		eoi((kz*)a);
		return a;
	}

	internal unsafe static void enm(ko* a, ly* _Val)
	{
		eoj((kz*)a, _Val);
	}

	internal unsafe static kp* enn(kp* a)
	{
		eok((ky*)a);
		return a;
	}

	internal unsafe static void eno(kp* a, kf* _Val)
	{
		eol((ky*)a, _Val);
	}

	/// <summary>
	/// Sets begin, end and capacity-end all to zero, so `eom` and `erp` both return 0 for the new
	/// buffer.
	/// </summary>
	internal unsafe static uc* enp(uc* a)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		*(int*)((long)a + 8) = 0;
		return a;
	}

	internal unsafe static void ens(uc* a, uint _Count, sbyte* _Val)
	{
		eoo(a, _Count, _Val);
	}

	/// <summary>
	/// Frees whatever pointer is stored at offset 0. Offset 4 is neither read nor cleared.
	/// </summary>
	internal unsafe static void ent(ks* a)
	{
		delete((void*)(*(int*)a));
	}

	/// <summary>
	/// Exchanges both words with `_Other`: the count block at offset 4 first, then the data pointer
	/// at offset 0. `eoc`, `eov` and `epd` use the same two-step swap. No count is changed, because
	/// each pointer just moves to the other object.
	/// </summary>
	internal unsafe static void enu(ub* a, ub* _Other)
	{
		_Ref_count_base* ptr = (_Ref_count_base*)(*(int*)((long)a + 4));
		*(int*)((long)a + 4) = *(int*)((long)_Other + 4);
		*(int*)((long)_Other + 4) = (int)ptr;
		uc* ptr2 = (uc*)(*(int*)a);
		*(int*)a = *(int*)_Other;
		*(int*)_Other = (int)ptr2;
	}

	/// <summary>
	/// Copies only the first word of `a`, its node pointer, into `b` and returns `b`.
	/// </summary>
	internal unsafe static vp* enw(km* a, vp* b)
	{
		*(int*)b = *(int*)a;
		return b;
	}

	internal unsafe static void eny(km* a)
	{
		eox(a);
	}

	/// <summary>
	/// Same construction as `emz`: zero both words, then store the `erg` result at offset 0. The
	/// allocator argument is ignored.
	/// </summary>
	internal unsafe static ks* enz(ks* a, vq* _Al)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		*(int*)a = (int)erg((kt*)a, null, null);
		return a;
	}

	internal unsafe static vq* eoa(vq* a)
	{
		return a;
	}

	internal unsafe static void eob(kt* a)
	{
		delete((void*)(*(int*)a));
	}

	internal unsafe static void eoc(kn* a, kn* _Other)
	{
		_Ref_count_base* ptr = (_Ref_count_base*)(*(int*)((long)a + 4));
		*(int*)((long)a + 4) = *(int*)((long)_Other + 4);
		*(int*)((long)_Other + 4) = (int)ptr;
		HwFftData* ptr2 = (HwFftData*)(*(int*)a);
		*(int*)a = *(int*)_Other;
		*(int*)_Other = (int)ptr2;
	}

	internal unsafe static ku* eod(ku* a)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		return a;
	}

	internal unsafe static HwFftData* eoe(ku* a)
	{
		return (HwFftData*)(*(int*)a);
	}

	internal unsafe static void eof(ku* a)
	{
		uint num = (uint)(*(int*)((long)a + 4));
		if (num != 0)
		{
			cch(num);
		}
	}

	/// <summary>
	/// Capacity in bytes: capacity-end minus begin. For begin 0x1000 and capacity-end 0x1040 this
	/// gives 64.
	/// </summary>
	internal unsafe static uint eom(uc* a)
	{
		return (uint)(*(int*)((long)a + 8) - *(int*)a);
	}

	/// <summary>
	/// The largest byte count a `uint` can express, matching the byte allocators whose limit check
	/// always passes.
	/// </summary>
	internal unsafe static uint eon(uc* a)
	{
		return 4294967295u;
	}

	internal unsafe static vr* eos(vr* a)
	{
		return a;
	}

	/// <summary>
	/// The allocator argument is not read. All three words start at zero.
	/// </summary>
	internal unsafe static vs* eot(vs* a, vr* A_0)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		*(int*)((long)a + 8) = 0;
		return a;
	}

	/// <summary>
	/// Follows the iterator's stored node pointer and returns the address 8 bytes into that node,
	/// the slot holding the request pointer, as `eqe` does for a bare node.
	/// </summary>
	internal unsafe static DerivedMonBandRequest** eou(vo* a)
	{
		return (DerivedMonBandRequest**)(*(int*)a + 8);
	}

	internal unsafe static void eov(uf* a, uf* _Right)
	{
		_Ref_count_base* ptr = (_Ref_count_base*)(*(int*)((long)a + 4));
		*(int*)((long)a + 4) = *(int*)((long)_Right + 4);
		*(int*)((long)_Right + 4) = (int)ptr;
		uc* ptr2 = (uc*)(*(int*)a);
		*(int*)a = *(int*)_Right;
		*(int*)_Right = (int)ptr2;
	}

	internal unsafe static void eoy(ks* a, lc* _Pnode)
	{
		delete(_Pnode);
	}

	internal unsafe static kt* eoz(kt* a, vq* A_0)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		*(int*)a = (int)erg(a, null, null);
		return a;
	}

	internal unsafe static void epa(kt* a, lc* _Pnode)
	{
		delete(_Pnode);
	}

	/// <summary>
	/// A node's first link is at offset 0, its second at offset 4, and its request-pointer payload
	/// at offset 8 (see `eqe`), which fills the 12 bytes per node that `erw` allocates.
	/// </summary>
	internal unsafe static lc** epb(lc* _Pnode)
	{
		return (lc**)_Pnode;
	}

	internal unsafe static lc** epc(lc* _Pnode)
	{
		return (lc**)((long)_Pnode + 4);
	}

	internal unsafe static void epd(ku* a, ku* _Right)
	{
		_Ref_count_base* ptr = (_Ref_count_base*)(*(int*)((long)a + 4));
		*(int*)((long)a + 4) = *(int*)((long)_Right + 4);
		*(int*)((long)_Right + 4) = (int)ptr;
		HwFftData* ptr2 = (HwFftData*)(*(int*)a);
		*(int*)a = *(int*)_Right;
		*(int*)_Right = (int)ptr2;
	}

	internal unsafe static kd* epg(ma* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 536870911 && (ptr = (void*)(@new(_Count << 3))) != null))
		{
			return (kd*)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static ly* epj(lu* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 536870911 && (ptr = (void*)(@new(_Count << 3))) != null))
		{
			return (ly*)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static kf* epm(lp* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 536870911 && (ptr = (void*)(@new(_Count << 3))) != null))
		{
			return (kf*)ptr;
		}
		fdt();
		return null;
	}

	/// <summary>
	/// Forwards the insert to `eqz`, then returns the caller-supplied result slot `b`.
	/// </summary>
	internal unsafe static ud* epn(uc* a, ud* b, ue _Where, uint _Count, sbyte* _Val)
	{
		eqz(a, b, _Where, _Count, _Val);
		return b;
	}

	internal unsafe static void epp(uc* a, sbyte* _First, sbyte* _Last)
	{
	}

	internal unsafe static vt* epq(vs* a, vt* b)
	{
		return b;
	}

	internal unsafe static sbyte* epr(vt* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 4294967295u && (ptr = (void*)(@new(_Count))) != null))
		{
			return (sbyte*)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static void eps(vt* a, sbyte* _Ptr, uint _Count)
	{
		delete(_Ptr);
	}

	internal unsafe static uint ept(vt* a)
	{
		return 4294967295u;
	}

	internal unsafe static vw* epu(vw* a)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		*(int*)((long)a + 8) = 0;
		return a;
	}

	/// <summary>
	/// Only the node pointer is stored. The list pointer is ignored, as in `epz`, `ere` and `erf`.
	/// </summary>
	internal unsafe static vo* epv(vo* a, lc* _Pnode, le* _Plist)
	{
		*(int*)a = (int)_Pnode;
		return a;
	}

	internal unsafe static DerivedMonBandRequest** epw(vm* a)
	{
		return (DerivedMonBandRequest**)(*(int*)a + 8);
	}

	internal unsafe static lc* epy(vn* a)
	{
		return (lc*)(*(int*)a);
	}

	internal unsafe static vp* epz(vp* a, lc* _Pnode, le* _Plist)
	{
		*(int*)a = (int)_Pnode;
		return a;
	}

	internal unsafe static lc* eqa(kt* a)
	{
		return erg(a, null, null);
	}

	internal unsafe static ld* eqb(kt* a, ld* b)
	{
		return b;
	}

	internal unsafe static void eqc(ld* a, lc* _Ptr, uint _Count)
	{
		delete(_Ptr);
	}

	internal unsafe static le* eqd(le* a)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		return a;
	}

	internal unsafe static DerivedMonBandRequest** eqe(lc* _Pnode)
	{
		return (DerivedMonBandRequest**)((long)_Pnode + 8);
	}

	/// <summary>
	/// These max-size methods return the same 536870911 limit as the 8-byte allocators, so a count
	/// that passes them also passes the allocation check.
	/// </summary>
	internal unsafe static uint eqf(la* a)
	{
		return 536870911u;
	}

	internal unsafe static kd* eqh(mk* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 536870911 && (ptr = (void*)(@new(_Count << 3))) != null))
		{
			return (kd*)ptr;
		}
		fdt();
		return null;
	}

	/// <summary>
	/// For 4-byte elements the limit is 1073741823, because 1073741823 &lt;&lt; 2 = 4294967292
	/// still fits in 32 bits.
	/// </summary>
	internal unsafe static kd** eqj(mf* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 1073741823 && (ptr = (void*)(@new(_Count << 2))) != null))
		{
			return (kd**)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static uint eql(kz* a)
	{
		return 536870911u;
	}

	internal unsafe static ly* eqn(mi* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 536870911 && (ptr = (void*)(@new(_Count << 3))) != null))
		{
			return (ly*)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static ly** eqp(lz* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 1073741823 && (ptr = (void*)(@new(_Count << 2))) != null))
		{
			return (ly**)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static uint eqr(ky* a)
	{
		return 536870911u;
	}

	internal unsafe static kf* eqt(mg* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 536870911 && (ptr = (void*)(@new(_Count << 3))) != null))
		{
			return (kf*)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static kf** eqv(lt* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 1073741823 && (ptr = (void*)(@new(_Count << 2))) != null))
		{
			return (kf**)ptr;
		}
		fdt();
		return null;
	}

	/// <summary>
	/// Calls `fdj` first, then sets end equal to begin. Size becomes zero while begin and
	/// capacity-end, and so capacity, stay unchanged.
	/// </summary>
	internal unsafe static void eqy(uc* a)
	{
		fdj((_Container_base0*)a);
		*(int*)((long)a + 4) = *(int*)a;
	}

	internal unsafe static void era(vr* a, sbyte* _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	internal unsafe static sbyte* erb(vr* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 4294967295u && (ptr = (void*)(@new(_Count))) != null))
		{
			return (sbyte*)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static vt* erc(vt* a)
	{
		return a;
	}

	internal unsafe static uint erd(vr* _Al)
	{
		return 4294967295u;
	}

	internal unsafe static vm* ere(vm* a, lc* _Pnode, le* _Plist)
	{
		*(int*)a = (int)_Pnode;
		return a;
	}

	internal unsafe static vn* erf(vn* a, lc* _Pnode, le* _Plist)
	{
		*(int*)a = (int)_Pnode;
		return a;
	}

	internal unsafe static ld* erh(ld* a)
	{
		return a;
	}

	internal unsafe static void eri(lf* a, lc* _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	internal unsafe static uint erj(ma* a)
	{
		return 536870911u;
	}

	internal unsafe static kd** erk(ml* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 1073741823 && (ptr = (void*)(@new(_Count << 2))) != null))
		{
			return (kd**)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static uint erl(lu* a)
	{
		return 536870911u;
	}

	internal unsafe static ly** erm(mj* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 1073741823 && (ptr = (void*)(@new(_Count << 2))) != null))
		{
			return (ly**)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static uint ern(lp* a)
	{
		return 536870911u;
	}

	internal unsafe static kf** ero(mh* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 1073741823 && (ptr = (void*)(@new(_Count << 2))) != null))
		{
			return (kf**)ptr;
		}
		fdt();
		return null;
	}

	/// <summary>
	/// Unused room in bytes: capacity-end minus end. With end 0x1030 and capacity-end 0x1040 this
	/// gives 16.
	/// </summary>
	internal unsafe static uint erp(uc* a)
	{
		return (uint)(*(int*)((long)a + 8) - *(int*)((long)a + 4));
	}

	/// <summary>
	/// Proposes current capacity plus half again, then takes the larger of that and `_Count`.
	/// Capacity 10 with request 12 gives 15. With request 20 it gives 20.
	/// </summary>
	internal unsafe static uint erq(uc* a, uint _Count)
	{
		uint result;
		uint num = (uint)(*(int*)((long)a + 8) - *(int*)a);
		uint num2 = num >> 1;
		uint num3;
		// Guards the addition: if capacity plus half would pass 4294967295, the proposal becomes
		// 0. The result is then exactly `_Count`. For capacity 3000000000, half is 1500000000 and
		// the headroom is 2794967295, which is less than 3000000000, so this branch is taken.
		if (4294967295u - num2 < num)
		{
			num3 = 0u;
		}
		else
		{
			num3 = num2 + num;
		}
		uint num4 = num3;
		result = ((num4 < _Count) ? _Count : num4);
		return result;
	}

	internal unsafe static void ers(uc* a, sbyte* A_0, sbyte* A_1)
	{
	}

	internal unsafe static uint ert(vr* a)
	{
		return 4294967295u;
	}

	internal unsafe static _Container_proxy* erv(mm* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 536870911 && (ptr = (void*)(@new(_Count << 3))) != null))
		{
			return (_Container_proxy*)ptr;
		}
		fdt();
		return null;
	}

	/// <summary>
	/// Nodes are 12 bytes each. 357913941 * 12 = 4294967292 is the largest product that fits in 32
	/// bits, and it matches the limit returned by `euo`, `euq`, `eur` and `eus`.
	/// </summary>
	internal unsafe static lc* erw(ld* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 357913941 && (ptr = (void*)(@new(_Count * 12))) != null))
		{
			return (lc*)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static lf* erx(lf* a)
	{
		return a;
	}

	internal unsafe static uint ery(mk* _Al)
	{
		return 536870911u;
	}

	internal unsafe static uint erz(mi* _Al)
	{
		return 536870911u;
	}

	internal unsafe static uint esa(mg* _Al)
	{
		return 536870911u;
	}

	/// <summary>
	/// Adds `_Off` straight to the stored pointer word with no element-size scaling, so the offset
	/// is in bytes. `esh` does the same for `ue`.
	/// </summary>
	internal unsafe static ud* esb(ud* a, int _Off)
	{
		*(int*)a += _Off;
		return a;
	}

	internal unsafe static _Container_proxy* esc(mn* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 536870911 && (ptr = (void*)(@new(_Count << 3))) != null))
		{
			return (_Container_proxy*)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static lc* esd(lf* a, uint _Count)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 357913941 && (ptr = (void*)(@new(_Count * 12))) != null))
		{
			return (lc*)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static uint ese(mk* a)
	{
		return 536870911u;
	}

	internal unsafe static uint esf(mi* a)
	{
		return 536870911u;
	}

	internal unsafe static uint esg(mg* a)
	{
		return 536870911u;
	}

	internal unsafe static ue* esh(ue* a, int _Off)
	{
		*(int*)a += _Off;
		return a;
	}

	/// <summary>
	/// These five constructors share one shape: clear both words, then hand the empty pair to
	/// `cqx`, `cqz`, `crb`, `euy` or `euz` to take ownership of `_Px`.
	/// </summary>
	internal unsafe static ki* eso(ki* a, ko* _Px)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		cqx(a, _Px);
		return a;
	}

	internal unsafe static kj* esp(kj* a, kp* _Px)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		cqz(a, _Px);
		return a;
	}

	internal unsafe static kk* esq(kk* a, kq* _Px)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		crb(a, _Px);
		return a;
	}

	internal unsafe static ub* esr(ub* a, uc* _Px)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		euy(a, _Px);
		return a;
	}

	internal unsafe static ly* ess(ly* a, CalranexSweepEvent* _Px)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		euz(a, _Px);
		return a;
	}

	internal unsafe static ki* esv(ki* _Arg)
	{
		return _Arg;
	}

	internal unsafe static kj* esw(kj* _Arg)
	{
		return _Arg;
	}

	internal unsafe static kk* esx(kk* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Constructs in place: a null `_Ptr` does nothing. Otherwise the pair is zeroed, then `egq`
	/// copies from `_V0`. The same shape holds for `esz`, `eta`, `evd`, `evf` and `evh` with their
	/// own copy helpers.
	/// </summary>
	internal unsafe static void esy(ma* a, kd* _Ptr, kd* _V0)
	{
		if (_Ptr != null)
		{
			*(int*)_Ptr = 0;
			*(int*)((long)_Ptr + 4) = 0;
			egq((ke*)_Ptr, (ke*)_V0);
		}
	}

	internal unsafe static void esz(lu* a, ly* _Ptr, ly* _V0)
	{
		if (_Ptr != null)
		{
			*(int*)_Ptr = 0;
			*(int*)((long)_Ptr + 4) = 0;
			egr((nd*)_Ptr, (nd*)_V0);
		}
	}

	internal unsafe static void eta(lp* a, kf* _Ptr, kf* _V0)
	{
		if (_Ptr != null)
		{
			*(int*)_Ptr = 0;
			*(int*)((long)_Ptr + 4) = 0;
			egp((kg*)_Ptr, (kg*)_V0);
		}
	}

	/// <summary>
	/// `memmove` allows overlapping ranges. The returned value is one past the last byte written.
	/// Copying First 0x1000 to Last 0x1010 into 0x2000 moves 16 bytes and returns 0x2010.
	/// </summary>
	internal unsafe static sbyte* etb(uc* a, sbyte* _First, sbyte* _Last, sbyte* _Ptr)
	{
		uint num = (uint)((int)_Last - (int)_First);
		return (sbyte*)((long)memmove(_Ptr, _First, num) + (int)num);
	}

	/// <summary>
	/// Swaps the single pointer words at the two addresses. `eth` does the same for `HwFftData`
	/// pointers.
	/// </summary>
	internal unsafe static void etc(uc** _Left, uc** _Right)
	{
		uc* ptr = (uc*)(*(int*)_Left);
		*(int*)_Left = *(int*)_Right;
		*(int*)_Right = (int)ptr;
	}

	internal unsafe static lc** etd(lc** _Val)
	{
		return _Val;
	}

	internal unsafe static void ete(ld* a, lc** _Ptr)
	{
	}

	internal unsafe static DerivedMonBandRequest** etf(DerivedMonBandRequest** _Val)
	{
		return _Val;
	}

	internal unsafe static void etg(ld* a, DerivedMonBandRequest** _Ptr)
	{
	}

	internal unsafe static void eth(HwFftData** _Left, HwFftData** _Right)
	{
		HwFftData* ptr = (HwFftData*)(*(int*)_Left);
		*(int*)_Left = *(int*)_Right;
		*(int*)_Right = (int)ptr;
	}

	/// <summary>
	/// The byte distance is shifted right by 2 and multiplied back by 4, so only whole 4-byte
	/// elements are moved. A distance of 10 moves 8 bytes. The return is the destination end.
	/// </summary>
	internal unsafe static kd** eti(kd** _First, kd** _Last, kd** _Dest, mf* _Al)
	{
		uint num = (uint)((long)((int)_Last - (int)_First >> 2) * 4L);
		return (kd**)((long)memmove(_Dest, _First, num) + (int)num);
	}

	internal unsafe static void etk(kd** _First, kd** _Last, mf* _Al)
	{
	}

	internal unsafe static ly** etl(ly** _First, ly** _Last, ly** _Dest, lz* _Al)
	{
		uint num = (uint)((long)((int)_Last - (int)_First >> 2) * 4L);
		return (ly**)((long)memmove(_Dest, _First, num) + (int)num);
	}

	internal unsafe static void etn(ly** _First, ly** _Last, lz* _Al)
	{
	}

	internal unsafe static kf** eto(kf** _First, kf** _Last, kf** _Dest, lt* _Al)
	{
		uint num = (uint)((long)((int)_Last - (int)_First >> 2) * 4L);
		return (kf**)((long)memmove(_Dest, _First, num) + (int)num);
	}

	internal unsafe static void etq(kf** _First, kf** _Last, lt* _Al)
	{
	}

	/// <summary>
	/// Same forward copy as `etb`, but without the unused buffer argument. It returns `_Dest` plus
	/// the byte count.
	/// </summary>
	internal unsafe static sbyte* etr(sbyte* _First, sbyte* _Last, sbyte* _Dest)
	{
		long result = (long)((int)_Last - (int)_First);
		memmove(_Dest, _First, (uint)result);
		return (sbyte*)(result + (long)_Dest);
	}

	internal unsafe static void ets(sbyte* _First, sbyte* _Last, vt* _Al)
	{
	}

	internal unsafe static kd* ett(uint _Count, kd* __unnamed001)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 536870911 && (ptr = (void*)(@new(_Count << 3))) != null))
		{
			return (kd*)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static ly* etv(uint _Count, ly* __unnamed001)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 536870911 && (ptr = (void*)(@new(_Count << 3))) != null))
		{
			return (ly*)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static kf* etw(uint _Count, kf* __unnamed001)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 536870911 && (ptr = (void*)(@new(_Count << 3))) != null))
		{
			return (kf*)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static sbyte* etx(sbyte* _Val)
	{
		return _Val;
	}

	internal unsafe static sbyte* ety(sbyte* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies backward-aligned: the range is placed so that it ends exactly at `_Dest`. For a
	/// 16-byte range and `_Dest` 0x2010, bytes go to 0x2000 through 0x200F, and 0x2000 is returned.
	/// </summary>
	internal unsafe static sbyte* eua(sbyte* _First, sbyte* _Last, sbyte* _Dest)
	{
		int num = (int)((long)_Dest - (long)((ulong)((int)_Last - (int)_First)));
		memmove((void*)num, _First, (uint)((int)_Last - (int)_First));
		return (sbyte*)num;
	}

	internal unsafe static sbyte* eub(uint _Count, sbyte* __unnamed001)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 4294967295u && (ptr = (void*)(@new(_Count))) != null))
		{
			return (sbyte*)ptr;
		}
		fdt();
		return null;
	}

	/// <summary>
	/// Writes `*_V0` into the slot only when `_Ptr` is non-null. Both normal paths set the flag, so
	/// the `finally` branch runs `delete` only if the store does not complete.
	/// </summary>
	internal unsafe static void euc(ld* a, lc** _Ptr, lc** _V0)
	{
		lc** ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				*(int*)_Ptr = *(int*)_V0;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	internal unsafe static kd** eud(uint _Count, kd** __unnamed001)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 1073741823 && (ptr = (void*)(@new(_Count << 2))) != null))
		{
			return (kd**)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static ly** eue(uint _Count, ly** __unnamed001)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 1073741823 && (ptr = (void*)(@new(_Count << 2))) != null))
		{
			return (ly**)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static kf** euf(uint _Count, kf** __unnamed001)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 1073741823 && (ptr = (void*)(@new(_Count << 2))) != null))
		{
			return (kf**)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static _Container_proxy* euh(uint _Count, _Container_proxy* __unnamed001)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 536870911 && (ptr = (void*)(@new(_Count << 3))) != null))
		{
			return (_Container_proxy*)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static lc* eui(uint _Count, lc* __unnamed001)
	{
		void* ptr = null;
		if (_Count == 0 || (_Count <= 357913941 && (ptr = (void*)(@new(_Count * 12))) != null))
		{
			return (lc*)ptr;
		}
		fdt();
		return null;
	}

	internal unsafe static uint euo(km* a)
	{
		return 357913941u;
	}

	/// <summary>
	/// Order matters here: the old count block is handed to `cch` before being overwritten, so it
	/// is not lost. Then the new block and pointer are stored as given, with no call on them.
	/// </summary>
	internal unsafe static void eup(ku* a, HwFftData* _Other_ptr, _Ref_count_base* _Other_rep)
	{
		uint num = (uint)(*(int*)((long)a + 4));
		if (num != 0)
		{
			cch(num);
		}
		*(int*)((long)a + 4) = (int)_Other_rep;
		*(int*)a = (int)_Other_ptr;
	}

	internal unsafe static uint euq(ld* a)
	{
		return 357913941u;
	}

	internal unsafe static uint eur(lf* _Al)
	{
		return 357913941u;
	}

	internal unsafe static uint eus(lf* a)
	{
		return 357913941u;
	}

	/// <summary>
	/// Clears both words, then lets `exa` fill the pair from `_Other` using `_Tag`. `euw` and `eux`
	/// do the same through `exb` and `exc`.
	/// </summary>
	internal unsafe static kf* euv(kf* a, ep* _Other, _Dynamic_tag* _Tag)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		exa((kg*)a, (fn*)_Other, _Tag);
		return a;
	}

	internal unsafe static kn* euw(kn* a, ep* _Other, _Dynamic_tag* _Tag)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		exb((ku*)a, (fn*)_Other, _Tag);
		return a;
	}

	internal unsafe static kd* eux(kd* a, ep* _Other, _Dynamic_tag* _Tag)
	{
		*(int*)a = 0;
		*(int*)((long)a + 4) = 0;
		exc((ke*)a, (fn*)_Other, _Tag);
		return a;
	}

	internal unsafe static DerivedMonBandRequest** eva(DerivedMonBandRequest** _Arg)
	{
		return _Arg;
	}

	internal unsafe static kd* evc(kd* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void evd(mk* _Al, kd* _Ptr, kd* _V0)
	{
		if (_Ptr != null)
		{
			*(int*)_Ptr = 0;
			*(int*)((long)_Ptr + 4) = 0;
			egq((ke*)_Ptr, (ke*)_V0);
		}
	}

	internal unsafe static ly* eve(ly* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void evf(mi* _Al, ly* _Ptr, ly* _V0)
	{
		if (_Ptr != null)
		{
			*(int*)_Ptr = 0;
			*(int*)((long)_Ptr + 4) = 0;
			egr((nd*)_Ptr, (nd*)_V0);
		}
	}

	internal unsafe static kf* evg(kf* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void evh(mg* _Al, kf* _Ptr, kf* _V0)
	{
		if (_Ptr != null)
		{
			*(int*)_Ptr = 0;
			*(int*)((long)_Ptr + 4) = 0;
			egp((kg*)_Ptr, (kg*)_V0);
		}
	}
}
