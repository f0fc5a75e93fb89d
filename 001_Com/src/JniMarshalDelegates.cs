internal delegate nint _JniMarshal_PPJIL_L(nint jnienv, nint klass, long p0, int p1, nint p2);

/// <summary>
/// For example, PPLILJJ_V reads as reference, int, reference, long, long, returning void, which
/// matches this parameter list.
/// </summary>
internal delegate void _JniMarshal_PPLILJJ_V(nint jnienv, nint klass, nint p0, int p1, nint p2, long p3, long p4);

internal delegate void _JniMarshal_PP_V(nint jnienv, nint klass);

internal delegate bool _JniMarshal_PP_Z(nint jnienv, nint klass);

internal delegate long _JniMarshal_PP_J(nint jnienv, nint klass);

internal delegate nint _JniMarshal_PP_L(nint jnienv, nint klass);

internal delegate void _JniMarshal_PPI_V(nint jnienv, nint klass, int p0);

internal delegate nint _JniMarshal_PPI_L(nint jnienv, nint klass, int p0);

internal delegate void _JniMarshal_PPJ_V(nint jnienv, nint klass, long p0);

internal delegate void _JniMarshal_PPJJ_V(nint jnienv, nint klass, long p0, long p1);

internal delegate void _JniMarshal_PPJZ_V(nint jnienv, nint klass, long p0, bool p1);

internal delegate nint _JniMarshal_PPJLJ_L(nint jnienv, nint klass, long p0, nint p1, long p2);

internal delegate void _JniMarshal_PPL_V(nint jnienv, nint klass, nint p0);

internal delegate bool _JniMarshal_PPL_Z(nint jnienv, nint klass, nint p0);

internal delegate nint _JniMarshal_PPL_L(nint jnienv, nint klass, nint p0);

internal delegate nint _JniMarshal_PPZ_L(nint jnienv, nint klass, bool p0);

internal delegate void _JniMarshal_PPLL_V(nint jnienv, nint klass, nint p0, nint p1);

internal delegate nint _JniMarshal_PPLL_L(nint jnienv, nint klass, nint p0, nint p1);

internal delegate void _JniMarshal_PPLLL_V(nint jnienv, nint klass, nint p0, nint p1, nint p2);

internal delegate nint _JniMarshal_PPLLZ_L(nint jnienv, nint klass, nint p0, nint p1, bool p2);
