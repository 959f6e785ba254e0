/*
 * Wraps a Unity Texture as an image that can be created blank, wrapped from an existing texture,
 * or decoded lazily from bytes, a storage file or a resource cache, optionally patched with a
 * separate palette. Lazily sourced images join a static list of source images with a running pixel
 * total. Use decodes them and then evicts the stalest entries when the count or pixel budget is
 * exceeded. UnuseExpirationImages releases entries whose checkCount_ age passes a frame limit, and
 * Use can rebuild an unused image from its source. Callers address pixels with y = 0 at the top,
 * but Texture2D rows start at the bottom, so every pixel accessor flips y. Most texture work goes
 * through RunOnUiThread. An optional ".opt" side file is parsed into compact block and segment
 * tables that GetOptimize and GetOptimizeSeb read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using bririlin.common.cfg;
using bririlin.unity.graphics;
using bririlin.unity.io;
using bririlin.unity.math;
using bririlin.unity.surface;
using bririlin.unity.util;
using java.io;
using java.lang;
using java.util;

namespace bririlin.unity.ui
{
    public class Image
    {
        /// <summary>
        /// Values other than Default are cast directly to UnityEngine.TextureFormat, so each number
        /// must match that enum; Default (-1) must be replaced before any cast. CreateImage
        /// replaces it with RGB24 and DecodeByteArray with DEFAULT_FORMAT.
        /// </summary>
        public enum Format
        {
            Default = -1,
            ARGB32 = 5,
            ARGB4444 = 2,
            RGB24 = 3,
            RGB565 = 7,
            ARGB8888 = ARGB32,
            PNG = Default
        }
        /// <summary>
        /// Cast directly to UnityEngine.FilterMode, where Point, Bilinear and Trilinear are 0, 1
        /// and 2; Default must be swapped for DEFAULT_FILTER before the cast, as CreateImage and
        /// DecodeByteArray do.
        /// </summary>
        public enum Filter { Default = -1, Point = 0, Bilinear = 1, Trilinear = 2, NEAREST = Point, FALSE = Point }
        public enum Result { Success = 0, Failure = 1, Over = 2 }

        /// <summary>
        /// Running sum of width*height for the images added to sourceImageList_; Use, Unuse, Resize
        /// and the expiry paths keep it in step, and the eviction loop in Use compares it with
        /// sourceImageMaxPixels_.
        /// </summary>
        protected static int sourceImagePixels_ = 0;
        /// <summary>
        /// Budgets checked after each decode in Use; a value of 0 or below disables that limit,
        /// because the eviction condition requires count &gt; 0 or pixels &gt; 0.
        /// </summary>
        protected static int sourceImageMaxCount_;
        protected static int sourceImageMaxPixels_;
        /// <summary>
        /// Global age limit in checkCount_ ticks for UnuseExpirationImages; 0 or below turns
        /// frame-based expiry off unless an image sets its own limit.
        /// </summary>
        protected static int sourceImageValidateFrames_;
        private static bool copeOutOfMemoryEnable_ = true;
        /// <summary>
        /// Used by DecodeByteArray when a decode asks for Format.Default; CreateImage does not use
        /// it and falls back to RGB24 instead.
        /// </summary>
        public static Format DEFAULT_FORMAT = Format.ARGB32;
        public static Filter DEFAULT_FILTER = Filter.Point;

        /// <summary>
        /// Shared atlas manager, fetched by whichever constructor runs first; the atlas calls in
        /// Use, Unuse, Dispose and SetImageAtlasId depend on it being set.
        /// </summary>
        private static ImageAtlasManager atlasMan_;
        /// <summary>
        /// Null until Use decodes the source, and null again after Release; most pixel methods
        /// treat null as a no-op.
        /// </summary>
        internal Texture image_;
        protected int width_, height_;
        /// <summary>
        /// The requested format and filter are stored so that Use can decode with them later,
        /// possibly several times after Unuse.
        /// </summary>
        internal Format format_, requestFormat_ = Format.Default;
        internal Filter filter_, requestFilter_;
        /// <summary>
        /// src_ keeps the encoded bytes so the image can be decoded again after Unuse; optSrc_ is
        /// the matching layout data.
        /// </summary>
        internal byte[] src_, optSrc_;
        internal string file_, paletteFile_;
        /// <summary>
        /// rsId_ of -1 makes Use read file_ and paletteFile_ through Storage; any other value reads
        /// them from the resource cache opened with rsId_ and rcId_.
        /// </summary>
        internal int rsId_ = -1, rcId_ = -1;
        /// <summary>
        /// When true, UnuseExpirationImages skips this image; the budget eviction in Use ignores
        /// this flag.
        /// </summary>
        internal bool useBin_, lockExpiration_;
        /// <summary>
        /// Each image is appended when it is registered, so the newest image is last. The eviction
        /// loop in Use depends on this order and never picks the last element, which is the image
        /// just decoded.
        /// </summary>
        protected static FastVector sourceImageList_ = new FastVector();
        /// <summary>
        /// Per-image override of sourceImageValidateFrames_; -1 means the global value is used.
        /// </summary>
        protected int localSourceImageValidateFrames_ = -1;
        internal int standardWidth_, standardHeight_;
        protected string name_ = "";

        /// <summary>
        /// Field offsets inside one layout record of seven values: reference, destination x and y,
        /// source x, y, width and height.
        /// </summary>
        internal const int OPT_REF = 0, OPT_X = 1, OPT_Y = 2, OPT_SRCX = 3, OPT_SRCY = 4, OPT_SRCW = 5, OPT_SRCH = 6, OPT_END = 7;
        /// <summary>
        /// One static result buffer shared by every image, so each GetOptimize call overwrites the
        /// array returned by the previous one.
        /// </summary>
        private static int[] getOptimize_result = new int[OPT_END];
        /// <summary>
        /// optimize_ holds seven-byte records whose values fit a byte, and optimizeEx_ holds
        /// seven-short records for the rest; both are indexed by record number times OPT_END.
        /// </summary>
        internal sbyte[] optimize_;
        internal short[] optimizeEx_;
        /// <summary>
        /// Per block and per pass, a record index or -1 for an empty slot; the top bit (0x80 or
        /// 0x8000) selects optimizeEx_. Only one of the two arrays is kept after LoadOptimize.
        /// </summary>
        internal sbyte[] optimizeAccess_;
        internal short[] optimizeAccessL_;
        /// <summary>
        /// Grid size in blocks; the access tables are indexed by (by * optimizeWidthNum_ + bx) *
        /// optimizePass_ + pass.
        /// </summary>
        internal int optimizeWidthNum_, optimizeHeightNum_;
        /// <summary>
        /// The largest number of records found in any block or segment, and so the number of slots
        /// reserved for each one.
        /// </summary>
        internal int optimizePass_;
        /// <summary>
        /// Field offsets inside one four-value segment rectangle: u, v, width and height.
        /// </summary>
        internal const int OPTSEB_U = 0, OPTSEB_V = 1, OPTSEB_W = 2, OPTSEB_H = 3, OPTSEB_END = 4;
        private static int[] getOptimizeSeb_result = new int[OPTSEB_END];
        /// <summary>
        /// Four bytes per segment. A first byte of -1 marks an extended entry, whose second byte
        /// indexes a four-short record in optimizeSebEx_.
        /// </summary>
        internal sbyte[] optimizeSeb_;
        internal short[] optimizeSebEx_;
        internal Image[] images_;
        /// <summary>
        /// A block width of -1 marks segment-mode layout data, where the block height is also -1;
        /// otherwise both hold block sizes in pixels.
        /// </summary>
        internal short optimizeBlockWidth_, optimizeBlockHeight_;
        /// <summary>
        /// Snapshot of Config.checkCount_ taken when the texture was created or last decoded;
        /// Config.checkCount_ minus this value is the age used by eviction and expiry.
        /// </summary>
        internal int checkCount_;
        protected int transparentColor_;
        protected int alpha_ = 255;
        /// <summary>
        /// One of the ALPHATYPE_ constants, or -1 while unknown; GetAlphaType fills it in lazily by
        /// scanning pixels.
        /// </summary>
        protected int alphaType_ = -1;
        public const int ALPHATYPE_OPAQUE = 0, ALPHATYPE_ALPHATEST = 1, ALPHATYPE_TRANSPARENT = 2, ALPHATYPE_OPATRANS = 3;
        internal int renderQueue_;
        /// <summary>
        /// -1 means the image is not assigned to an atlas; any other value makes Use and Unuse add
        /// the image to, or remove it from, atlasMan_.
        /// </summary>
        internal int imageAtlasId_ = -1;
        internal ImageAtlas.AtlasRegion atlasRegion_;
        /// <summary>
        /// Static result buffers shared by every call; callers must read them before the next
        /// GetPaletteInfo or GetAreaSize call.
        /// </summary>
        private static int[] getPaletteInfo_result = new int[2];
        private static int[] getAreaSize_result = new int[2];

        /// <summary>
        /// Holds the arguments of one queued text draw: string, position, anchor, colour and font.
        /// </summary>
        internal struct TextRenderTask
        {
            public string Text;
            public float X;
            public float Y;
            public int Anchor;
            public int Color;
            public Font Font;
            public TextRenderTask(string text, float x, float y, int anchor, int color, Font font)
            {
                this.Text = text;
                this.X = x;
                this.Y = y;
                this.Anchor = anchor;
                this.Color = color;
                this.Font = font;
            }
        }
        internal List<TextRenderTask> textRenderTasks_ = new List<TextRenderTask>();
        /// <summary>
        /// The queued balloon is a new Balloon built from the argument, so the task does not keep a
        /// reference to the caller's instance.
        /// </summary>
        internal struct BalloonRenderTask
        {
            public Balloon Balloon;
            public float X;
            public float Y;
            public Offscreen Offscreen;
            public BalloonRenderTask(Balloon balloon, float x, float y, Offscreen offscreen)
            {
                this.Balloon = new Balloon(balloon); // クローン
                this.X = x;
                this.Y = y;
                this.Offscreen = offscreen;
            }
        }
        internal List<BalloonRenderTask> balloonRenderTasks_ = new List<BalloonRenderTask>();
        
        /// <summary>
        /// Pairs a surface with a touch area. Dispose decrements the component's hasCount, and its
        /// option's hasCount when present, for each task.
        /// </summary>
        internal struct TouchTask {
		    public SurfaceBase Surface;
		    public TouchComponent Component;

		    public TouchTask(SurfaceBase surface, TouchComponent component)
            {
    			this.Surface = surface;
			    this.Component = component;

			    // スケール表示している場合のタッチ判定位置変更
			    float ratio = Surface.GetScaleRatio() / 100.0f;
			    // The surface scale is a percentage, so 150 gives ratio 1.5. The component is
			    // scaled in place, meaning each construction scales it again. Adding 0.01 before
			    // truncation keeps results like 2.9999 from dropping to 2; for example, x = 7
			    // gives 10.51, which becomes 10.
			    Component.x = (int) ((Component.x * ratio) + 0.01f);
			    Component.y = (int) ((Component.y * ratio) + 0.01f);
			    Component.width = (int) ((Component.width * ratio) + 0.01f);
			    Component.height = (int) ((Component.height * ratio) + 0.01f);
	        }
        }
        internal List<TouchTask> touchTasks_ = new List<TouchTask>();

        protected bool isDisposed_;
        public bool IsDisposed
        {
            get { return this.isDisposed_; }
        }

        public int Height
        {
            get { return this.height_; }
        }

        public int Width
        {
            get { return this.width_; }
        }

        public int Alpha
        {
            get { return this.alpha_; }
        }

        public int TransparentColor
        {
            get { return this.transparentColor_; }
        }

        protected bool isCreateImage_;
        protected bool isForceExpiration_;
        /// <summary>
        /// Leaves the size at 0 and has no source; CreateAsyncImage returns such an instance and
        /// fills its fields later.
        /// </summary>
        public Image()
        {
            if (atlasMan_ == null)
            {
                atlasMan_ = ImageAtlasManager.GetInstance();
            }
            width_ = 0;
            height_ = 0;
        }

        /// <summary>
        /// Wraps a texture the caller already made. The image is not added to sourceImageList_ and
        /// has no source, so budget eviction and Unuse leave it alone unless SetExpiration(true)
        /// opts it in.
        /// </summary>
        public Image(Texture image)
        {
            if (atlasMan_ == null)
            {
                atlasMan_ = ImageAtlasManager.GetInstance();
            }
            image_ = image;
            width_ = image.width;
            height_ = image.height;
            if (Config.COUNT_ENABLE)
            {
                Config.createImageArea_ += GetWidth() * GetHeight();
            }
        }

        /// <summary>
        /// Builds a blank texture through CreateImage, then takes it over. CreateImage already
        /// counted its pixels, so only the list entry is swapped to this instance. The rgb array is
        /// read top row first, starting at index 0.
        /// </summary>
        public Image(int[] rgb, int width, int height, Format format = Format.Default,
            Filter filterMode = Filter.Default)
        {
            if (atlasMan_ == null)
            {
                atlasMan_ = ImageAtlasManager.GetInstance();
            }
            requestFormat_ = format;
            requestFilter_ = filterMode;
            Image created = CreateImage(width, height, requestFormat_, requestFilter_);
            image_ = created.image_;
            isCreateImage_ = true;
            lockExpiration_ = true;
            checkCount_ = created.checkCount_;
            // The temporary wrapper is dropped from the list and this instance takes its place, so
            // eviction later disposes the object callers actually hold.
            sourceImageList_.RemoveElement(created);
            sourceImageList_.AddElement(this);
            SetRGBPixels(0, 0, width, height, rgb, 0);
            width_ = width;
            height_ = height;
        }

        /// <summary>
        /// Takes the size from the GIF, PNG or JPEG header without decoding; the texture is created
        /// only when Use runs. An unrecognised header gives 0 x 0.
        /// </summary>
        public Image(byte[] src, Format format = Format.Default, Filter filterMode = Filter.Default)
        {
            if (atlasMan_ == null)
            {
                atlasMan_ = ImageAtlasManager.GetInstance();
            }
            requestFormat_ = format;
            requestFilter_ = filterMode;
            int[] size = GetAreaSize(src);
            src_ = src;
            width_ = size[0];
            height_ = size[1];
        }

        /// <summary>
        /// 240 x 240 is a placeholder size until Use decodes the file and replaces it with the real
        /// dimensions.
        /// </summary>
        public Image(string file, Format format = Format.Default, Filter filterMode = Filter.Default)
        {
            if (atlasMan_ == null)
            {
                atlasMan_ = ImageAtlasManager.GetInstance();
            }
            requestFormat_ = format;
            requestFilter_ = filterMode;
            file_ = file;
            width_ = 240;
            height_ = 240;
        }

        /// <summary>
        /// The palette file's bytes are copied over the image's colour table on every decode in
        /// Use, before the bytes are decoded.
        /// </summary>
        public Image(string file, string paletteFile, Format format = Format.Default,
            Filter filterMode = Filter.Default)
        {
            if (atlasMan_ == null)
            {
                atlasMan_ = ImageAtlasManager.GetInstance();
            }
            requestFormat_ = format;
            requestFilter_ = filterMode;
            file_ = file;
            width_ = 240;
            height_ = 240;
            paletteFile_ = paletteFile;
        }

        /// <summary>
        /// Same as the file and palette constructor, except that Use reads both names from the
        /// resource cache selected by rsId and rcId instead of Storage.
        /// </summary>
        public Image(int rsId, int rcId, string file, string paletteFile, Format format = Format.Default,
            Filter filterMode = Filter.Default)
        {
            if (atlasMan_ == null)
            {
                atlasMan_ = ImageAtlasManager.GetInstance();
            }
            requestFormat_ = format;
            requestFilter_ = filterMode;
            rsId_ = rsId;
            rcId_ = rcId;
            file_ = file;
            width_ = 240;
            height_ = 240;
            paletteFile_ = paletteFile;
        }

        /// <summary>
        /// Format.Default becomes RGB24 here, not DEFAULT_FORMAT. The texture has no mipmaps and is
        /// registered in sourceImageList_, with its area added to sourceImagePixels_.
        /// </summary>
        public static Image CreateImage(int width, int height, Format format = Format.RGB24, Filter filterMode = Filter.Default)
        {
            if (format == Format.Default)
            {
                format = Format.RGB24;
            }
            if (filterMode == Filter.Default)
            {
                filterMode = DEFAULT_FILTER;
            }
            return (Image)IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
                var tex = new Texture2D(width, height, (TextureFormat)format, false);
                tex.filterMode = (FilterMode)filterMode;
                Image image = new Image(tex);
                // A created image has no source to reload from, so eviction disposes it instead of
                // unusing it, and lockExpiration_ keeps frame expiry away until SetExpiration
                // changes it.
                image.isCreateImage_ = true;
                image.lockExpiration_ = true;
                image.checkCount_ = Config.checkCount_;
                sourceImageList_.AddElement(image);
                sourceImagePixels_ += image.GetWidth() * image.GetHeight();
                return image;
            }, true);
        }

        public Texture GetImage()
        {
            return this.image_;
        }

        public static Image Load(InputStream stream, Format format = Format.Default, Filter filterMode = Filter.Default)
        {
            byte[] data = StreamUtil.Read(stream);

            return Load(data, format, filterMode);
        }

        /// <summary>
        /// The returned image has no src_ or file_ and is not listed in sourceImageList_, so Unuse
        /// and eviction leave it alone unless SetExpiration opts it in.
        /// </summary>
        public static Image Load(byte[] data, Format format = Format.Default, Filter filterMode = Filter.Default)
        {
            return (Image)IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
                for (int tryCount = 0; ; tryCount++)
                {
                    try
                    {
                        var image = new Image(DecodeByteArray(data, format, filterMode));
                        // The alpha type is set from the header when it can be known, which spares
                        // GetAlphaType a pixel scan; -1 leaves the decision to that scan.
                        int typeAlpha = GetAlphaType(data);
                        if (typeAlpha != -1)
                        {
                            image.SetAlphaType(typeAlpha);
                        }
                        return image;
                    }
                    catch (OutOfMemoryException e)
                    {
                        // Each out-of-memory failure passes the attempt number to CopeOutOfMemory
                        // and decoding is tried again; the loop leaves only by returning the
                        // image, and other exceptions propagate.
                        CopeOutOfMemory(tryCount, e);
                    }
                }
            }, true);
        }

        /// <summary>
        /// Reads the whole file through Storage and then follows the byte-array path, with the same
        /// decoding and alpha-type rules.
        /// </summary>
        public static Image Load(string path, Format format = Format.Default, Filter filterMode = Filter.Default)
        {
            byte[] data = Storage.Read(3, false, path);

            return Load(data, format, filterMode);
        }

        /// <summary>
        /// Parses layout data in one of two shapes, chosen by the first byte: a list of segments or
        /// a grid of blocks. Each record is stored in the byte table when all seven values fit, and
        /// in the short table otherwise. Every block or segment gets optimizePass_ access slots
        /// pointing at its records. The access table is shrunk to bytes when every index fits in
        /// seven bits.
        /// </summary>
        public void LoadOptimize(InputStream stream, Image[] images = null)
        {
            this.images_ = images;

            this.optimizeSeb_ = null;

            int optexMax = 0;
            Vector vopt = new Vector();
            Vector voptex = new Vector();

            // A first byte that reads as -1 (0xFF) selects segment mode; any other value is the
            // block width of a grid.
            this.optimizeBlockWidth_ = StreamUtil.ReadByte(stream);
            if (this.optimizeBlockWidth_ == -1)
            {
                this.optimizeBlockHeight_ = -1;
                this.optimizePass_ = 1;
                // Segment mode reads the segment count first. The same variable is then reused for
                // each segment's record count, read before its four rectangle bytes and its count
                // * 7 shorts.
                int src_seg_count = StreamUtil.ReadByte(stream);
                short[][] srcAccess = new short[src_seg_count][];
                this.optimizeSeb_ = new sbyte[src_seg_count * OPTSEB_END];
                Vector srcex = null;
                for (int i = 0; i < srcAccess.Length; i++)
                {
                    src_seg_count = StreamUtil.ReadByte(stream);

                    bool isExtension = false;
                    short[] val = new short[OPTSEB_END];
                    for (int k = 0; k < val.Length; k++)
                    {
                        val[k] = (short)(StreamUtil.ReadByte(stream) & 0xff);
                        if (val[k] > 255)
                        {
                            isExtension = true;
                        }
                    }
                    // A u of 255 would be stored as sbyte -1, which is the extended-entry marker
                    // GetOptimizeSeb tests for. Such segments therefore go to optimizeSebEx_, and
                    // the slot keeps only -1 plus the extension index.
                    if (isExtension || (val[OPTSEB_U] == 255))
                    {
                        if (srcex == null)
                        {
                            srcex = new Vector();
                        }
                        srcex.AddElement(val);
                        this.optimizeSeb_[i * OPTSEB_END + 0] = -1;
                        this.optimizeSeb_[i * OPTSEB_END + 1] = (sbyte)(srcex.Size() - 1);
                    } else {
                        for (int k = 0; k < val.Length; k++) {
                            this.optimizeSeb_[i * OPTSEB_END + k] = (sbyte) val[k];
                        }
                    }

                    // Record data is read in full before indexing, because optimizePass_, which
                    // sets the stride of every access row, is known only after all segments are
                    // read.
                    srcAccess[i] = new short[src_seg_count * OPT_END];
                    for (int j = 0; j < srcAccess[i].Length; j++)
                    {
                        srcAccess[i][j] = StreamUtil.ReadShort(stream);
                    }
                    if (this.optimizePass_ < src_seg_count)
                    {
                        this.optimizePass_ = src_seg_count;
                    }
                }
                if (srcex != null)
                {
                    this.optimizeSebEx_ = new short[srcex.Size() * OPTSEB_END];
                    for (int i = 0; i < srcex.Size(); i++)
                    {
                        JSystem.Arraycopy((short[]) srcex.ElementAt(i), 0, this.optimizeSebEx_, i * OPTSEB_END, OPTSEB_END);
                    }
                }

                // Every slot starts at -1 so that segments with fewer than optimizePass_ records
                // leave their trailing slots empty.
                this.optimizeAccessL_ = new short[srcAccess.Length * this.optimizePass_];
                for (int i = 0; i < srcAccess.Length; i++)
                {
                    short[] src = srcAccess[i];
                    int j;
                    for (j = 0; j < this.optimizePass_; j++)
                    {
                        this.optimizeAccessL_[i * this.optimizePass_ + j] = -1;
                    }
                    j = 0;
                    int p = 0;
                    while (j < src.Length)
                    {
                        // The record is first converted to the byte array type, then checked by
                        // comparing each converted value, masked to 0..255 except the reference,
                        // with the original short.
                        byte[] trans = new byte[OPT_END];
                        for (int k = 0; k < OPT_END; k++)
                        {
                            trans[k] = (byte)src[j + k];
                        }

                        short id = -1;
                        // A record goes to the byte table only if every value survives that round
                        // trip; an x of 300 becomes 44, fails the check, and is kept as shorts in
                        // voptex instead.
                        if ((trans[0] != src[j]) || ((trans[1] & 0xff) != src[j + 1]) || ((trans[2] & 0xff) != src[j + 2]) || ((trans[3] & 0xff) != src[j + 3]) || ((trans[4] & 0xff) != src[j + 4]) || ((trans[5] & 0xff) != src[j + 5]) || ((trans[6] & 0xff) != src[j + 6]))
                        {
                            short[] ext = new short[OPT_END];
                            JSystem.Arraycopy(src, j, ext, 0, OPT_END);
                            voptex.AddElement(ext);
                            id = (short)(voptex.Size() - 1);
                            if (optexMax < id)
                            {
                                optexMax = id;
                            }
                            // The top bit marks an index into the short table; GetOptimize tests
                            // it to choose between optimize_ and optimizeEx_.
                            id |= unchecked((short)0x8000);
                        }
                        else
                        {
                            vopt.AddElement(trans);
                            id = (short)(vopt.Size() - 1);
                            if (optexMax < id)
                            {
                                optexMax = id;
                            }
                        }

                        this.optimizeAccessL_[(i * this.optimizePass_) + p] = id;
                        j += OPT_END;
                        p++;
                    }
                    // The raw record array for this segment is released as soon as it is indexed,
                    // since only vopt, voptex and the access table are kept.
                    srcAccess[i] = null;
                }

            } else {
                // Grid mode reads block height, then the number of blocks across and down,
                // followed by each block's record count and count * 7 shorts, row by row.
                this.optimizeBlockHeight_ = StreamUtil.ReadByte(stream);
                this.optimizeWidthNum_ = StreamUtil.ReadByte(stream);
                this.optimizeHeightNum_ = StreamUtil.ReadByte(stream);
                this.optimizePass_ = 1;

                // Masking keeps sizes of 128 to 255 positive if the byte was read as a negative
                // value; for example, -128 becomes 128.
                this.optimizeBlockWidth_ &= 255;
                this.optimizeBlockHeight_ &= 255;

                // Raw records are held per row and column until optimizePass_ is known from the
                // largest block.
                var srcAccess = JTool.MakeArray<short[][][]>(this.optimizeHeightNum_, this.optimizeWidthNum_);
                for (int y = 0; y < srcAccess.Length; y++)
                {
                    for (int x = 0; x < srcAccess[y].Length; x++)
                    {
                        int src_seg_count = StreamUtil.ReadByte(stream);
                        srcAccess[y][x] = new short[src_seg_count * OPT_END];
                        short[] src = srcAccess[y][x];
                        for (int j = 0; j < src.Length; j++)
                        {
                            src[j] = StreamUtil.ReadShort(stream);
                        }
                        if (this.optimizePass_ < src_seg_count)
                        {
                            this.optimizePass_ = src_seg_count;
                        }
                    }
                }

                // Slot layout matches GetOptimize: block (x, y) uses slots (y * optimizeWidthNum_
                // + x) * optimizePass_ onward, with unused slots left at -1.
                this.optimizeAccessL_ = new short[this.optimizeWidthNum_ * this.optimizeHeightNum_ * this.optimizePass_];
                for (int y = 0; y < srcAccess.Length; y++)
                {
                    for (int x = 0; x < srcAccess[y].Length; x++)
                    {
                        short[] src = srcAccess[y][x];
                        int j;
                        for (j = 0; j < this.optimizePass_; j++)
                        {
                            this.optimizeAccessL_[((y * this.optimizeWidthNum_ + x) * this.optimizePass_) + j] = -1;
                        }
                        j = 0;
                        int p = 0;
                        while (j < src.Length)
                        {
                            sbyte[] trans = new sbyte[OPT_END];
                            for (int k = 0; k < OPT_END; k++)
                            {
                                trans[k] = (sbyte)src[j + k];
                            }

                            short id = -1;
                            // Same fit test as in segment mode, but with signed bytes, so a
                            // reference of -1 stays in the byte table here.
                            if ((trans[0] != src[j]) || ((trans[1] & 0xff) != src[j + 1]) || ((trans[2] & 0xff) != src[j + 2]) || ((trans[3] & 0xff) != src[j + 3]) || ((trans[4] & 0xff) != src[j + 4]) || ((trans[5] & 0xff) != src[j + 5]) || ((trans[6] & 0xff) != src[j + 6]))
                            {
                                short[] ext = new short[OPT_END];
                                JSystem.Arraycopy(src, j, ext, 0, OPT_END);
                                voptex.AddElement(ext);
                                id = (short)(voptex.Size() - 1);
                                if (optexMax < id)
                                {
                                    optexMax = id;
                                }
                                id |= unchecked((short)0x8000);
                            }
                            else
                            {
                                vopt.AddElement(trans);
                                id = (short)(vopt.Size() - 1);
                                if (optexMax < id)
                                {
                                    optexMax = id;
                                }
                            }

                            this.optimizeAccessL_[((y * this.optimizeWidthNum_ + x) * this.optimizePass_) + p] = id;
                            j += OPT_END;
                            p++;
                        }
                        srcAccess[y][x] = null;
                    }
                }
            }

            // optexMax tracks the largest index in either table. Below 127 every index fits the
            // low seven bits of an sbyte, with bit 7 as the extension flag; for example,
            // short-table index 5 becomes 0x85. The short access table is then dropped.
            if (optexMax < 0x7f) {
                this.optimizeAccess_ = new sbyte[this.optimizeAccessL_.Length];
                for (int i = 0; i < this.optimizeAccess_.Length; i++) {
                    if (this.optimizeAccessL_[i] == -1) {
                        this.optimizeAccess_[i] = -1;
                    } else {
                        this.optimizeAccess_[i] = (sbyte) (this.optimizeAccessL_[i] & 0x7f);
                        if ((this.optimizeAccessL_[i] & 0x8000) != 0) {
                            sbyte SBYTE_EXTEND_FLAG = unchecked((sbyte) 0x80);
                            this.optimizeAccess_[i] |= SBYTE_EXTEND_FLAG;
                        }
                    }
                }

                this.optimizeAccessL_ = null;
            }

            // The record lists are flattened into arrays of seven values per record. An empty list
            // leaves the matching field as it was.
            if (vopt.Size() > 0) {
                this.optimize_ = new sbyte[vopt.Size() * OPT_END];
                for (int i = 0; i < vopt.Size(); i++) {
                    java.lang.JSystem.Arraycopy((sbyte[]) vopt.ElementAt(i), 0, this.optimize_, i * OPT_END, OPT_END);
                }
            }
            if (voptex.Size() > 0) {
                this.optimizeEx_ = new short[voptex.Size() * OPT_END];
                for (int i = 0; i < voptex.Size(); i++) {
                    java.lang.JSystem.Arraycopy((short[]) voptex.ElementAt(i), 0, this.optimizeEx_, i * OPT_END, OPT_END);
                }
            }
        }

        /// <summary>
        /// Null data is ignored. The stream is closed in finally, so it is released even when
        /// parsing throws.
        /// </summary>
        public void LoadOptimize(byte[] data, Image[] images = null)
        {
            if (data == null)
            {
                return;
            }

            ByteArrayInputStream optStream = null;
            try
            {
                optStream = new ByteArrayInputStream(data);
                LoadOptimize(optStream, images);
            }
            finally
            {
                if (optStream != null)
                {
                    optStream.Close();
                }
                optStream = null;
            }
        }

        /// <summary>
        /// Reads the access slot for block (bx, by) and pass passIndex from whichever access table
        /// is present. An empty slot, or no loaded layout, gives null; otherwise the result is the
        /// shared getOptimize_result buffer.
        /// </summary>
        public int[] GetOptimize(int bx, int by, int passIndex)
        {
            if (this.optimizeAccess_ != null)
            {
                sbyte access = this.optimizeAccess_[(((by * this.optimizeWidthNum_) + bx) * this.optimizePass_) + passIndex];
                if (access != -1)
                {
                    return GetOptimize(((access & 0x80) == 0) ? 0 : 1, access & 0x7f);
                }
            }
            else if (this.optimizeAccessL_ != null)
            {
                short access = this.optimizeAccessL_[(((by * this.optimizeWidthNum_) + bx) * this.optimizePass_) + passIndex];
                if (access != -1)
                {
                    return GetOptimize(((access & 0x8000) == 0) ? 0 : 1, access & 0x7fff);
                }
            }
            return null;
        }

        /// <summary>
        /// The overloads split an access value into table and index: bit 7 or bit 15 picks the
        /// short table, and the remaining bits give the record number.
        /// </summary>
        public int[] GetOptimize(sbyte access)
        {
            return GetOptimize(((access & 0x80) == 0) ? 0 : 1, access & 0x7f);
        }

        public int[] GetOptimize(short access)
        {
            return GetOptimize(((access & 0x8000) == 0) ? 0 : 1, access & 0x7fff);
        }

        /// <summary>
        /// Type 0 reads the byte table, with the reference as a signed value and the other six
        /// masked to 0..255. Any other type reads the short table unchanged.
        /// </summary>
        public int[] GetOptimize(int type, int index)
        {
            int accessOffset = index * OPT_END;
            int[] result = getOptimize_result;
            if (type == 0) {
                result[OPT_REF] = this.optimize_[accessOffset + OPT_REF];
                result[OPT_X]   = (this.optimize_[accessOffset + OPT_X]   & 0xff);
                result[OPT_Y]   = (this.optimize_[accessOffset + OPT_Y]   & 0xff);
                result[OPT_SRCX]= (this.optimize_[accessOffset + OPT_SRCX]& 0xff);
                result[OPT_SRCY]= (this.optimize_[accessOffset + OPT_SRCY]& 0xff);
                result[OPT_SRCW]= (this.optimize_[accessOffset + OPT_SRCW]& 0xff);
                result[OPT_SRCH]= (this.optimize_[accessOffset + OPT_SRCH]& 0xff);
            } else {
                result[OPT_REF] = this.optimizeEx_[accessOffset + OPT_REF];
                result[OPT_X]   = this.optimizeEx_[accessOffset + OPT_X];
                result[OPT_Y]   = this.optimizeEx_[accessOffset + OPT_Y];
                result[OPT_SRCX]= this.optimizeEx_[accessOffset + OPT_SRCX];
                result[OPT_SRCY]= this.optimizeEx_[accessOffset + OPT_SRCY];
                result[OPT_SRCW]= this.optimizeEx_[accessOffset + OPT_SRCW];
                result[OPT_SRCH]= this.optimizeEx_[accessOffset + OPT_SRCH];
            }
            return result;
        }

        /// <summary>
        /// Fills the shared getOptimizeSeb_result buffer with segment index's rectangle, so the
        /// next call overwrites it.
        /// </summary>
        public int[] GetOptimizeSeb(int index)
        {
            int accessOffset = index * OPTSEB_END;
            int[] result = getOptimizeSeb_result;
            // Extended entries store -1 in their first byte and the optimizeSebEx_ record number
            // in their second; the rectangle is read from those four shorts.
            if (this.optimizeSeb_[accessOffset] != -1) {
                result[OPTSEB_U] = (this.optimizeSeb_[accessOffset + 0] & 0xFF);
                result[OPTSEB_V] = (this.optimizeSeb_[accessOffset + 1] & 0xFF);
                result[OPTSEB_W] = (this.optimizeSeb_[accessOffset + 2] & 0xFF);
                result[OPTSEB_H] = (this.optimizeSeb_[accessOffset + 3] & 0xFF);

            } else {
                accessOffset = this.optimizeSeb_[accessOffset + 1] * OPTSEB_END;
                result[OPTSEB_U] = this.optimizeSebEx_[accessOffset];
                result[OPTSEB_V] = this.optimizeSebEx_[accessOffset + 1];
                result[OPTSEB_W] = this.optimizeSebEx_[accessOffset + 2];
                result[OPTSEB_H] = this.optimizeSebEx_[accessOffset + 3];
            }
            return result;
        }

        /// <summary>
        /// Decodes the texture from src_, file_ or the resource cache when it is not loaded yet. It
        /// then loads layout data and the alpha type, registers the image, runs budget eviction and
        /// adds the image to its atlas. Calling it again while a texture exists does nothing.
        /// </summary>
        public void Use()
        {
            if (image_ != null)
            {
                return;
            }
            // An image with no source, such as one wrapped from a texture or returned by Load,
            // cannot be decoded, so Use leaves it as it is.
            if ((src_ == null) && (file_ == null))
            {
                return;
            }

            IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
            byte[] src = this.src_;
            byte[] optSrc = this.optSrc_;
            if ((src == null) && (file_ != null))
            {
                if (this.rsId_ == -1)
                {
                    // imageはDecode後消されるので都度読み込む
                    src = Storage.Read(3, false, this.file_);
                    // The palette is written into the freshly read bytes before decoding, so the
                    // decoded texture shows the replacement colours.
                    if (this.paletteFile_ != null)
                    {
                        OverwritePaletteData(src, Storage.Read(3, false, this.paletteFile_));
                    }
                } else {
                    JarInflater _in = ResourceManager.OpenJarCache(this.rsId_, this.rcId_);
                    src = _in.GetData(this.file_);
                    if (this.paletteFile_ != null)
                    {
                        OverwritePaletteData(src, _in.GetData(this.paletteFile_));
                    }
                }
            }
            // The layout file is looked up only when no layout has been parsed yet, so layout data
            // survives Unuse and Use cycles; a missing file is skipped without error.
            if ((optSrc == null) && (file_ != null) && (optimize_ == null))
            {
                var optPath = GetOptionFile(file_);
                if (this.rsId_ == -1)
                {
                    if (Storage.Exists(3, optPath))
                    {
                        optSrc = Storage.Read(3, false, optPath);
                    }
                }
                else
                {
                    JarInflater _in = ResourceManager.OpenJarCache(this.rsId_, this.rcId_);
                    if (_in.Exist(optPath))
                    {
                        optSrc = _in.GetData(optPath);
                    }
                }
            }
            if (src == null)
            {
                if (Config.PRINT)
                {
                    Log.Info("Image.use() 失敗 [" + this.name_ + "]" + (file_ == null ? "" : " file=" + file_));
                }
                return;
            }

            // Decode retries follow the same OutOfMemoryException handling as Load.
            for (int tryCount = 0; ; tryCount++)
            {
                try
                {
                    image_ = DecodeByteArray(src, requestFormat_, requestFilter_);
                    break;
                }
                catch (OutOfMemoryException e)
                {
                    CopeOutOfMemory(tryCount, e);
                }
            }

            if (optSrc != null)
            {
                LoadOptimize(optSrc);
            }

            // An alpha type already set, by SetAlphaType or an earlier decode, is kept; otherwise
            // the header decides, when it can.
            if (this.alphaType_ == -1)
            {
                int typeAlpha = GetAlphaType(src);
                if (typeAlpha != -1)
                {
                    SetAlphaType(typeAlpha);
                }
            }

            // The real texture size replaces placeholders such as 240 x 240, and checkCount_ is
            // reset, making this the youngest image for eviction.
            this.width_ = image_.width;
            this.height_ = image_.height;
            this.checkCount_ = Config.checkCount_;
            sourceImageList_.AddElement(this);
            sourceImagePixels_ += GetWidth() * GetHeight();
            if (Config.COUNT_ENABLE)
            {
                Config.createImageArea_ += GetWidth() * GetHeight();
            }

            // 画像の総数の制限による溢れチェック
            int count = sourceImageMaxCount_;

            // 画像の総画素数の制限による溢れチェック
            int pixels = sourceImageMaxPixels_;

            // Evicts images while more than one is listed and either limit is exceeded; a limit of
            // 0 is ignored. With a count limit of 10 and 11 images, for example, one image is
            // evicted.
            while (((sourceImageList_.elementCount > 1)
                    && (((count > 0) && (count < sourceImageList_.elementCount))
                            || ((pixels > 0) && (pixels < sourceImagePixels_)))))
            {
                Image victim = null;
                long victimPriority = long.MinValue;
                // Candidates stop before the last element, which is this image just appended, so a
                // decode never evicts its own result.
                for (int i = 0; i < sourceImageList_.elementCount - 1; i++)
                {
                    var tmpImg = (Image)sourceImageList_.elementData[i];
                    // Age dominates the score: 1000 per tick minus area/100. At age 3, a 100x100
                    // image scores 2900 and a 200x200 one scores 2600, so the smaller one goes
                    // first. Age 2 at 320x320 scores 976, which loses to age 1 at 10x10 with 999.
                    long tmpPriority = (Config.checkCount_ - tmpImg.checkCount_) * 1000L
                                       - tmpImg.GetWidth() * tmpImg.GetHeight() / 100;
                    if (victimPriority < tmpPriority)
                    {
                        victimPriority = tmpPriority;
                        victim = tmpImg;
                    }
                }

                if (Config.USE_UNUSE_CHECK)
                {
                    if ((Config.checkCount_ - victim.checkCount_) == 1)
                    {
                        Log.Info("[" + victim.name_ + "] use-unuse");
                    }
                }
                // Images without a reloadable source are disposed. Others are only unused, so a
                // later Use can decode them again from src_ or file_.
                if (victim.isCreateImage_ || victim.isForceExpiration_)
                {
                    victim.Dispose();
                }
                else
                {
                    victim.Unuse();
                }
                // Unuse and Dispose already remove the victim and subtract its area when they
                // release it. RemoveElement returns true only if the victim is still listed, so
                // the total is reduced exactly once and the list always shrinks.
                if (sourceImageList_.RemoveElement(victim))
                {
                    sourceImagePixels_ -= victim.GetWidth() * victim.GetHeight();	// Unuseが何もせずに戻ったとき
                }
            }
            // The atlas entry is rebuilt from the new texture; Unuse removed it when the texture
            // was released.
            if ((this.imageAtlasId_ != -1) && atlasMan_.enable_)
            {
                atlasMan_.ImageToAtlas(this.imageAtlasId_, this);
            }
            }, true);
        }

        /// <summary>
        /// Frees the texture but keeps the source, the size and the parsed layout, so Use can
        /// rebuild the image later. The image leaves sourceImageList_ and the pixel totals.
        /// </summary>
        public void Unuse()
        {
            if (this.image_ == null)
            {
                return;
            }
            // Images with no source that were not made by CreateImage could not be rebuilt, so
            // their texture is kept.
            if (!isCreateImage_ && (src_ == null) && (file_ == null))
            {
                return;
            }

            IApplication.GetCurrentApp().RunOnUiThread(delegate()
            { // こちらはUIスレッドでの呼び出し（ソースイメージを管理できないため）
			    // The area is subtracted using width_ and height_, which Release does not clear;
			    // Dispose zeroes them afterwards.
			    this.Release();
			    sourceImageList_.RemoveElement(this);
			    sourceImagePixels_ -= GetWidth() * GetHeight();
			    if (Config.COUNT_ENABLE) {
                    Config.createImageArea_ -= GetWidth() * GetHeight();
                }

                if ((this.imageAtlasId_ != -1) && atlasMan_.enable_)
                {
                    atlasMan_.RemoveAtlas(this);
                }
            }, true);
		}

        /// <summary>
        /// Returns null while the texture is not decoded, so callers need Use or CheckUse first.
        /// </summary>
        public Graphics GetGraphics()
        {
            return (Graphics)IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
                if (image_ != null)
                {
                    return new Graphics(this);
                }
                return null;
            },
            true);
        }

        public int GetHeight()
        {
            return this.height_;
        }

        public int GetWidth()
        {
            return this.width_;
        }

        public int GetAlpha()
        {
            return this.alpha_;
        }

        public int GetTransparentColor()
        {
            return this.transparentColor_;
        }

        /// <summary>
        /// Replaces the alpha of every pixel with one uniform value, which discards any per-pixel
        /// transparency the texture had. Nothing happens without a texture, or when the value is
        /// already set.
        /// </summary>
        public void SetAlpha(int alpha)
        {
            IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
            Texture2D tex2d = GetTexture2D();
            if (tex2d == null)
            {
                return;
            }
            if (this.alpha_ == alpha)
            {
                return;
            }
            this.alpha_ = alpha;
            
            // For example, alpha 128 becomes 128 / 255 = 0.502 in every pixel.
            float alphaf = alpha / 255.0f;

            Color[] pixels = tex2d.GetPixels();
            for (int n = 0; n < pixels.Length; n++)
            {
                pixels[n].a = alphaf;
            }
            tex2d.SetPixels(pixels);
            tex2d.Apply();

            // Below 255, opaque and alpha-test types become TRANSPARENT. At 255 the type is
            // cleared to -1, so the next GetAlphaType call scans the pixels again.
            if (alpha < 255)
            {
                if ((alphaType_ == ALPHATYPE_OPAQUE) || (alphaType_ == ALPHATYPE_ALPHATEST))
                {
                    alphaType_ = ALPHATYPE_TRANSPARENT;
                }
            }
            else
            {
                alphaType_ = -1;
            }
            }, true);
        }

        public void SetTransparentColor(int color)
        {
            transparentColor_ = color;
        }

        /// <summary>
        /// Turns the pixels matching the low 24 bits of transparentColor_ fully transparent, or
        /// rewrites the image without alpha. Pixels are read before any texture swap, so they
        /// survive the replacement.
        /// </summary>
        public void SetTransparentEnabled(bool enabled)
        {
            int srcRgb = transparentColor_ & 0xffffff;
            var pixels = GetARGBPixels(0, 0, GetWidth(), GetHeight());
            if (enabled)
            {
                bool change = false;
                // A format without alpha cannot hold the result, so a fresh ARGB32 texture of the
                // same size replaces it and every other pixel is given alpha 255.
                if (!IsAlphaFormat((Format)GetTexture2D().format))
                {
                    image_ = new Texture2D(image_.width, image_.height, TextureFormat.ARGB32, false);
                    change = true;
                }
                for (int i = 0; i < pixels.Length; i++)
                {
                    // A match keeps its RGB with alpha 0; with transparent colour 0xFF00FF, pixel
                    // 0xFFFF00FF becomes 0x00FF00FF.
                    if ((pixels[i] & 0xffffff) == srcRgb)
                    {
                        pixels[i] = pixels[i] & 0xffffff;
                    }
                    else if (change)
                    {
                        const int A = -1 << 24;
                        pixels[i] = A | pixels[i];
                    }
                }
                SetARGBPixels(0, 0, GetWidth(), GetHeight(), pixels);

                // 通常だったものを透過判定にする対応
                if (alphaType_ == ALPHATYPE_OPAQUE)
                {
                    alphaType_ = ALPHATYPE_ALPHATEST;
                }
            }
            else
            {
                // Disabling moves an alpha-capable texture to RGB24 and writes only the colour
                // channels, so the image becomes opaque.
                if (IsAlphaFormat((Format)GetTexture2D().format))
                {
                    image_ = new Texture2D(image_.width, image_.height, TextureFormat.RGB24, false);
                }
                SetRGBPixels(0, 0, GetWidth(), GetHeight(), pixels);
                alphaType_ = ALPHATYPE_OPAQUE;
            }
        }

        /// <summary>
        /// Frees the texture, the atlas entry, the sources, the layout tables and the touch tasks,
        /// then marks the image disposed with size 0. A disposed image has no source left, so Use
        /// will not rebuild it.
        /// </summary>
        public void Dispose()
        {
            // Unuse runs first, while image_ and the size are still set, so it removes the list
            // entry and subtracts the correct area.
            this.Unuse();
            // The area is subtracted here only if image_ is still set, meaning Unuse did not
            // release it, which avoids counting it twice.
            if (Config.COUNT_ENABLE && (image_ != null)) {
                Config.createImageArea_ -= GetWidth() * GetHeight();
            }

            this.Release();

            if ((imageAtlasId_ != -1) && atlasMan_.enable_)
            {
                atlasMan_.RemoveAtlas(this);
            }

            images_ = null;
            optimize_ = null;

            this.image_ = null;
            this.file_ = null;

            this.src_ = this.optSrc_ = null;
            this.paletteFile_ = null;

            // Each task's component, and its option when present, loses one hasCount per task
            // before the list is cleared.
            foreach (TouchTask task in touchTasks_)
            {
                task.Component.hasCount--;
                if (task.Component.option != null)
                {
                    task.Component.option.hasCount--;
                }
            }
            touchTasks_.Clear();

            this.width_ = this.height_ = 0;
            this.isDisposed_ = true;
        }

        // UIスレッドで呼ばれている
        internal void Release()
        {
            if (image_ == null)
            {
                return;
            }

            IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
                // A RenderTexture's GPU memory is released before the object is destroyed; other
                // textures are just destroyed.
                if (image_ is RenderTexture)
                {
                    ((RenderTexture)image_).Release();
                    UnityEngine.Object.Destroy(image_);
                }
                else
                {
                    UnityEngine.Object.Destroy(image_);
                }
                image_ = null;
            },
            true);
        }

        /// <summary>
        /// A value of 0 or below turns the limit off; the limits apply only during later Use calls.
        /// </summary>
        public static void SetSourceImageMaxCount(int max)
        {
            sourceImageMaxCount_ = max;
        }

        public static void SetSourceImageMaxPixels(int max)
        {
            sourceImageMaxPixels_ = max;
        }

        /// <summary>
        /// Applies to every image whose own limit is -1; expiry happens only when
        /// UnuseExpirationImages is called.
        /// </summary>
        public static void SetSourceImageValidateFrames(int frames)
        {
            sourceImageValidateFrames_ = frames;
        }

        public void SetName(string name) 
        {
        	this.name_ = name;
        }

        public string GetName()
        {
        	return this.name_;
        }

        public override string ToString()
        {
            return "[" + name_ + "] " + base.ToString();
        }

        public static void DisposeBrightnessImages()
        {

        }

        private static void CopeOutOfMemory(int tryCount, OutOfMemoryException error)
        {
        }

        public static void SetCopeOutOfMemoryEnable(bool enable)
        {
            copeOutOfMemoryEnable_ = enable;
        }

        /// <summary>
        /// Overwrites every pixel, alpha included, with the ARGB colour and uploads the result with
        /// Apply.
        /// </summary>
        public void EraseColor(int color)
        {
            IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
            Texture2D texture = GetTexture2D();
            if (texture == null)
            {
                return;
            }
            Color[] pixels = texture.GetPixels();
            Color newColor = Graphics.ArgbToColor(color);
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = newColor;
            }
            texture.SetPixels(pixels);
            texture.Apply();
            }, true);
        }

        public void EraseColor(int r, int g, int b, int a)
        {
            EraseColor(Graphics.GetColorOfRGB(r, g, b, a));
        }

        /// <summary>
        /// The palette is read as RGB triples, so a 48-byte palette supplies 16 colours copied from
        /// the start of the image's colour table.
        /// </summary>
        public static byte[] OverwritePaletteData(byte[] image, byte[] palette)
        {
            if ((palette == null) || (image == null))
            {
                return image;
            }
            return OverwritePaletteData(image, palette, 0, 0, (palette.Length / 3));
        }

        /// <summary>
        /// Copies colour entries from the palette into the image's colour table in place and
        /// returns the same array. The image is returned unchanged when either array is null or the
        /// table cannot be found.
        /// </summary>
        public static byte[] OverwritePaletteData(byte[] image, byte[] palette, int imageOffset, int paletteOffset, int colors)
        {
            if ((palette == null) || (image == null))
            {
                return image;
            }
            int[] paletteInfo = GetPaletteInfo(image);
            if (paletteInfo == null)
            {
                return image;
            }

            // The count is clamped to what both sides hold. For example, a 16-colour palette
            // written at image offset 2 into an 8-colour table copies 6 colours, which is 18
            // bytes.
            if ((paletteOffset + colors) > (palette.Length / 3))
            {
                colors = (palette.Length / 3) - paletteOffset;
            }
            if ((imageOffset + colors) > paletteInfo[1])
            {
                colors = paletteInfo[1] - imageOffset;
            }

            // The destination is the table start plus 3 bytes per skipped colour.
            JSystem.Arraycopy(palette, paletteOffset * 3, image, paletteInfo[0] + (imageOffset * 3), colors * 3);
            return image;
        }

        // 属性を返す（[0]=パレット情報先頭バイト、[1]=パレットの色数）
        private static int[] GetPaletteInfo(byte[] data)
        {
            if (data == null)
            {
                return null;
            }
            // Only GIF colour tables are located; other formats give null. The result is the
            // shared getPaletteInfo_result buffer of start byte and colour count.
            string format = GetFileFormat(data);
            if (format == "gif")
            {
                // Byte 10 is the GIF logical screen packed field. Bit 7 flags a global colour
                // table starting at byte 13, after the 6-byte header and 7-byte descriptor,
                // holding 2 << n entries; for example, n = 7 gives 256 colours.
                byte packedFlags = data[10];
                if ((((packedFlags >> 7) & 0x1) == 1))
                {
                    getPaletteInfo_result[0] = 13;
                    getPaletteInfo_result[1] = 2 << (packedFlags & 0x7);
                    return getPaletteInfo_result;
                }
                // Without a global table, blocks are walked until the first image descriptor
                // (0x2C), whose own packed byte at +9 decides whether a local table follows at
                // +10.
                int pos = 13;
                while (pos < data.Length)
                {
                    int blockType = data[pos];
                    if (blockType == 0x2C)
                    {
                        packedFlags = data[pos + 9];
                        if ((((packedFlags >> 7) & 0x1) == 1))
                        {
                            getPaletteInfo_result[0] = pos + 10;
                            getPaletteInfo_result[1] = 2 << (packedFlags & 0x7);
                            return getPaletteInfo_result;
                        }
                        return null;
                    }

                    if (blockType != 0x21)
                    {
                        break;
                    }

                    // For an extension block (0x21), the introducer, label, size byte and one data
                    // sub-block are skipped, then a zero terminator if present. Any other block
                    // ends the search.
                    pos += 3 + data[pos + 2];
                    if (data[pos] == 0)
                    {
                        pos++;
                    }
                }
                return null;
            }
            if (format == "png")
            {
                if (Config.DEBUG)
                {
                    Log.Info("getPaletteInfo:PNGは対応していません");
                }
                return null;
            }
            return null;
        }

        // width, heightを返す
        public static int[] GetAreaSize(byte[] data)
        {
            // Reads the pixel size from the header into the shared getAreaSize_result buffer;
            // unknown formats give 0 x 0.
            int[] result = getAreaSize_result;
            result[0] = result[1] = 0;
            string format = GetFileFormat(data);
            if (format == "gif")
            {
                // GIF stores the logical screen width and height as little-endian 16-bit values at
                // bytes 6 to 9; bytes 0x40, 0x01 give 320.
                result[0] = (data[6] & 0xff) | ((data[7] & 0xff) << 8);
                result[1] = (data[8] & 0xff) | ((data[9] & 0xff) << 8);
            }
            else if (format == "png")
            {
                // PNG's IHDR chunk stores width and height as big-endian 32-bit values at bytes 16
                // to 23.
                result[0] = ((data[16] & 0xff) << 24) | ((data[17] & 0xff) << 16) | ((data[18] & 0xff) << 8) | (data[19] & 0xff);
                result[1] = ((data[20] & 0xff) << 24) | ((data[21] & 0xff) << 16) | ((data[22] & 0xff) << 8) | (data[23] & 0xff);
            }
            else if (format == "jpg")
            {
                // JPEG markers are walked from offset 2, each followed by a big-endian length that
                // counts the length bytes. Only the baseline SOF0 marker (0xFFC0) is read, with
                // height at +3 and width at +5 from the length field.
                int pos = 2;
                int section_size;
                do
                {
                    int section = (data[pos] << 8) | data[pos + 1];
                    pos += 2;
                    section_size = (data[pos] << 8) | data[pos + 1];
                    if (section == 0xFFC0)
                    {
                        result[1] = (data[pos + 3] << 8) | data[pos + 4];
                        result[0] = (data[pos + 5] << 8) | data[pos + 6];
                        break;
                    }
                    pos += section_size;
                }
                while (pos + 3 < data.Length);
            }
            return result;
        }

        /// <summary>
        /// Decodes PNG or JPEG bytes into a new texture without mipmaps and with clamped edges,
        /// substituting the default format and filter for Default.
        /// </summary>
        protected static Texture2D DecodeByteArray(byte[] data, Format format = Format.Default,
            Filter filter = Filter.Default)
        {
            if (format == Format.Default)
            {
                format = DEFAULT_FORMAT;
            }
            if (filter == Filter.Default)
            {
                filter = DEFAULT_FILTER;
            }
            // The 1x1 size is only a starting point; LoadImage resizes the texture to the decoded
            // image.
            var tex = new Texture2D(1, 1, (TextureFormat)format, false);
            tex.filterMode = (FilterMode)filter;
            tex.wrapMode = TextureWrapMode.Clamp;
            tex.LoadImage(data);
            return tex;
        }

        /// <summary>
        /// PNG colour types other than 0, 2 and 3, such as those with an alpha channel, give -1 so
        /// that GetAlphaType scans the pixels.
        /// </summary>
        protected static int GetAlphaType(byte[] data)
        {
            // %gif->ALPHATYPE_ALPHATEST/%png-transtype3->ALPHATYPE_ALPHATEST/%other->ALPHATYPE_OPAQUE
            string format = GetFileFormat(data);
            if (format == "gif")
            {
                return ALPHATYPE_ALPHATEST;
            }
            if (format == "jpg")
            {
                return ALPHATYPE_OPAQUE;
            }
            if (format == "png")
            {
                // Byte 25 is the colour type in PNG's IHDR chunk.
                int colorType = data[25];
                if ((colorType == 0) || (colorType == 2))
                {
                    return ALPHATYPE_OPAQUE;
                }
                if (colorType == 3)
                {
                    return ALPHATYPE_ALPHATEST;
                }
            }
            return -1;
        }

        /// <summary>
        /// Uniform alpha takes precedence: 0 gives ALPHATEST and values below 255 give TRANSPARENT.
        /// Otherwise the cached type is returned, or computed once by scanning the texture.
        /// </summary>
        public int GetAlphaType()
        {
            if (this.alpha_ == 0)
            {
                return ALPHATYPE_ALPHATEST;
            }
            if (this.alpha_ < 255)
            {
                return ALPHATYPE_TRANSPARENT;
            }
            if (this.alphaType_ != -1)
            {
                return this.alphaType_;
            }
            // OPAQUE is stored before the scan, so it is the answer when there is no texture or no
            // pixel is transparent.
            this.alphaType_ = ALPHATYPE_OPAQUE;

            var tex = GetTexture2D();
            if (tex != null) {
                IApplication.GetCurrentApp().RunOnUiThread(delegate() {
                    int zero = 0;
                    int semi = 0;
                    int opaque = 0;
                    // タスク実行
                    Color[] pixels = tex.GetPixels();
                    for (int i = 0; i < pixels.Length; i++)
                    {
                        // Alpha below 0.01 counts as fully clear, and up to 0.999 as partial;
                        // anything higher is opaque.
                        if (pixels[i].a < 0.01f)
                        {
                            zero++;
                        }
                        else if (pixels[i].a <= 0.999f)
                        {
                            semi++;
                        }
                    }
                    opaque = (tex.width * tex.height) - semi - zero;

                    // Partial alpha gives TRANSPARENT when no pixel is opaque and OPATRANS
                    // otherwise. Only clear pixels give ALPHATEST; for example, 10 clear and 90
                    // opaque pixels give ALPHATEST.
                    if (semi > 0) {
                        if (opaque == 0) {
                            this.alphaType_ = ALPHATYPE_TRANSPARENT;
                        } else {
                            this.alphaType_ = ALPHATYPE_OPATRANS;
                        }
                    }
                    else if ((zero > 0) || (semi > 0))
                    {
                        this.alphaType_ = ALPHATYPE_ALPHATEST;
                    }

                }, true);
            }

            return alphaType_;
        }

        internal void SetAlphaType(int alphaType)
        {
            alphaType_ = alphaType;
        }

        /// <summary>
        /// Equality is reference identity, which RemoveElement and Contains on sourceImageList_
        /// use.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns the smallest power of two not below value: 100 gives 128 and 64 gives 64. Values
        /// of 1 or less skip the loop and are returned unchanged.
        /// </summary>
        public static int GetPowerOf2Value(int value)
        {
            int ret = value;
            var nextPowerOf2 = 1;
            while (nextPowerOf2 < value)
            {
                ret = nextPowerOf2 = nextPowerOf2 * 2;
            }
            return ret;
        }

        /// <summary>
        /// Returns white when no texture is loaded.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            Texture2D texture = GetTexture2D();
            if (texture == null)
            {
                return Color.white;
            }
            // y counts from the top, so row 0 is texture row height - 1.
            return texture.GetPixel(x, (texture.height - 1 - y));
        }

        public Color GetPixelBilinear(float x, float y)
        {
            Texture2D texture = GetTexture2D();
            if (texture == null)
            {
                return Color.white;
            }
            // Coordinates are normalised after the same flip; with a 100-pixel-high texture, y = 0
            // samples v = 0.99.
            return texture.GetPixelBilinear(x / texture.width, (texture.height - 1 - y) / texture.height);
        }

        public int GetRGBPixel(int x, int y)
        {
            return Graphics.ColorToRgb(GetPixel(x, y));
        }

        public int GetRGBPixelBilinear(float x, float y)
        {
            return Graphics.ColorToRgb(GetPixelBilinear(x, y));
        }

        public int GetARGBPixel(int x, int y)
        {
            return Graphics.ColorToArgb(GetPixel(x, y));
        }

        public int GetARGBPixelBilinear(float x, float y)
        {
            return Graphics.ColorToArgb(GetPixelBilinear(x, y));
        }

        public void SetPixel(int x, int y, Color color)
        {
            Texture2D texture = GetTexture2D();
            if (texture == null)
            {
                return;
            }
            // Apply uploads the texture on every call, so SetPixels suits bulk changes better.
            texture.SetPixel(x, (texture.height - 1 - y), color);
            texture.Apply();
        }

        public void SetRGBPixel(int x, int y, int color)
        {
            SetPixel(x, y, Graphics.RgbToColor(color));
        }

        public void SetARGBPixel(int x, int y, int color)
        {
            SetPixel(x, y, Graphics.ArgbToColor(color));
        }

        /// <summary>
        /// Copies a rectangle into pixels top row first, starting at off, and allocates off + width
        /// * height entries when pixels is null. Without a texture the argument is returned
        /// unchanged, even when null.
        /// </summary>
        public Color[] GetPixels(int x, int y, int width, int height, Color[] pixels = null, int off = 0)
        {
            return (Color[])IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
                Texture2D texture = GetTexture2D();
                if (texture == null)
                {
                    return pixels;
                }
                if (pixels == null)
                {
                    pixels = new Color[off + (width * height)];
                }
                // The rectangle's bottom texture row is height - y - h. With a 100-high texture, y
                // = 10 and h = 20 read texture rows 70 to 89.
                Color[] src = texture.GetPixels(x, (texture.height - 1 - (y + height - 1)), width, height);
                int dstOffset = off;
                // Source rows come bottom-up, so output starts from the last source row; texture
                // row 89 is caller row 10.
                for (int yy = height - 1; yy >= 0; yy--)
                {
                    for (int xx = 0; xx < width; xx++)
                    {
                        pixels[dstOffset++] = src[yy * width + xx];
                    }
                }
                return pixels;
            },
            true);
        }

        /// <summary>
        /// Returns the rectangle in the texture's own bottom-up row order, without conversion, or
        /// null when no texture is loaded.
        /// </summary>
        internal Color[] GetNativePixels(int x, int y, int width, int height)
        {
            return (Color[])IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
                Texture2D texture = GetTexture2D();
                if (texture != null)
                {
                    return texture.GetPixels(x, (texture.height - 1 - (y + height - 1)), width, height);
                }
                return null;
            },
            true);
        }

        /// <summary>
        /// Writes bottom-up rows with no Apply, so callers must call Apply afterwards for the
        /// change to reach the GPU.
        /// </summary>
        internal void SetNativePixels (int x, int y, int width, int height, Color[] pixels) {
            IApplication.GetCurrentApp().RunOnUiThread(delegate() {
                Texture2D texture = GetTexture2D();
                if (texture != null) {
                    texture.SetPixels(x, texture.height - 1 - (y + height - 1), width, height, pixels);
                }
            }, true);
        }

        /// <summary>
        /// Uploads changes pending from SetNativePixels or other direct texture writes.
        /// </summary>
        internal void Apply() {
            IApplication.GetCurrentApp().RunOnUiThread(delegate() {
                Texture2D texture = GetTexture2D();
                if (texture != null) {
                    texture.Apply();
                }
            }, true);
        }
        
        /// <summary>
        /// Same flip and allocation rules as GetPixels, with each colour packed as ARGB;
        /// GetRGBPixels below packs RGB only.
        /// </summary>
        public int[] GetARGBPixels(int x, int y, int width, int height, int[] pixels = null, int off = 0)
        {
            return (int[])IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
                Texture2D texture = GetTexture2D();
                if (texture == null)
                {
                    return pixels;
                }
                if (pixels == null)
                {
                    pixels = new int[off + (width * height)];
                }
                Color[] src = texture.GetPixels(x, (texture.height - 1 - (y + height - 1)), width, height);
                int dstOffset = off;
                for (int yy = height - 1; yy >= 0; yy--)
                {
                    for (int xx = 0; xx < width; xx++)
                    {
                        pixels[dstOffset++] = Graphics.ColorToArgb(src[yy * width + xx]);
                    }
                }
                return pixels;
            }, true);
        }

        public int[] GetRGBPixels(int x, int y, int width, int height, int[] pixels = null, int off = 0)
        {
            return (int[])IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
                Texture2D texture = GetTexture2D();
                if (texture == null)
                {
                    return pixels;
                }
                if (pixels == null)
                {
                    pixels = new int[off + (width * height)];
                }
                Color[] src = texture.GetPixels(x, (texture.height - 1 - (y + height - 1)), width, height);
                int dstOffset = off;
                for (int yy = height - 1; yy >= 0; yy--)
                {
                    for (int xx = 0; xx < width; xx++)
                    {
                        pixels[dstOffset++] = Graphics.ColorToRgb(src[yy * width + xx]);
                    }
                }
                return pixels;
            }, true);
        }

        /// <summary>
        /// The reverse of GetPixels: caller rows, top first from off, are placed in bottom-up
        /// order, written into the flipped rectangle and uploaded.
        /// </summary>
        public void SetPixels(int x, int y, int width, int height, Color[] pixels, int off = 0)
        {
            IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
                Texture2D texture = GetTexture2D();
                if (texture == null)
                {
                    return;
                }
                var src = new Color[width * height];
                int dstOffset = off;
                // Caller row 0 is stored at index (height - 1) * width, the top row of the texture
                // rectangle.
                for (int yy = height - 1; yy >= 0; yy--)
                {
                    for (int xx = 0; xx < width; xx++)
                    {
                        src[yy * width + xx] = pixels[dstOffset++];
                    }
                }
                texture.SetPixels(x, (texture.height - 1 - (y + height - 1)), width, height, src);
                texture.Apply();
            }, true);
        }

        public void SetARGBPixels(int x, int y, int width, int height, int[] pixels, int off = 0)
        {
            IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
                Texture2D texture = GetTexture2D();
                if (texture == null)
                {
                    return;
                }
                var src = new Color[width * height];
                int dstOffset = off;
                for (int yy = height - 1; yy >= 0; yy--)
                {
                    for (int xx = 0; xx < width; xx++)
                    {
                        src[yy * width + xx] = Graphics.ArgbToColor(pixels[dstOffset++]);
                    }
                }
                texture.SetPixels(x, (texture.height - 1 - (y + height - 1)), width, height, src);
                texture.Apply();
            }, true);
        }

        public void SetRGBPixels(int x, int y, int width, int height, int[] pixels, int off = 0)
        {
            IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
                Texture2D texture = GetTexture2D();
                if (texture == null)
                {
                    return;
                }
                var src = new Color[width * height];
                int dstOffset = off;
                for (int yy = height - 1; yy >= 0; yy--)
                {
                    for (int xx = 0; xx < width; xx++)
                    {
                        src[yy * width + xx] = Graphics.RgbToColor(pixels[dstOffset++]);
                    }
                }
                texture.SetPixels(x, (texture.height - 1 - (y + height - 1)), width, height, src);
                texture.Apply();
            }, true);
        }

        /// <summary>
        /// Returns null when no texture is loaded and throws for any other texture type, such as a
        /// RenderTexture, so the pixel methods work only on Texture2D.
        /// </summary>
        internal Texture2D GetTexture2D()
        {
            var image = GetImage();
            if (image == null)
            {
                return null;
            }
            if (image is Texture2D)
            {
                return (Texture2D)image;
            }
            throw new Exception("Texture2D 以外を引数に呼び出されました");
        }

        /// <summary>
        /// Maps an image format to a render texture format; anything without a closer match,
        /// Default included, uses ARGB32.
        /// </summary>
        internal static RenderTextureFormat GetRenderTextureFormat(Format format)
        {
            if (format == Format.ARGB4444)
            { 
                return RenderTextureFormat.ARGB4444;
            }
            // RGB24 has no matching render format here, so it uses ARGB32.
            if (format == Format.RGB24)
            {
                return RenderTextureFormat.ARGB32;
            }
            if (format == Format.RGB565)
            {
                return RenderTextureFormat.RGB565;
            }
            return RenderTextureFormat.ARGB32;
        }

        // フォーマットからAlpha値があるかどうかを取得
        internal static bool IsAlphaFormat(Format format) {
            // Only RGB24 and RGB565 count as having no alpha; every other value, including texture
            // formats outside this enum, counts as having alpha.
            if (format == Format.RGB24 || format == Format.RGB565) {
                return false;
            }
            return true;
        }

        // ヘッダからファイル形式を判定
        private static string GetFileFormat(byte[] data) {
            if (data == null)
            {
                return null;
            }
            // Checks the standard GIF, PNG and JPEG signature bytes; anything else, or null, gives
            // null.
            if ((data.Length >= 3) && (data[0] == 0x47) && (data[1] == 0x49) && (data[2] == 0x46))
            {
                return "gif";
            }
            if ((data.Length >= 8) && ((data[0] & 0xff) == 0x89) && (data[1] == 80) && (data[2] == 78) && (data[3] == 71) && (data[4] == 13) && (data[5] == 10) && (data[6] == 26) && (data[7] == 10))
            {
                return "png";
            }
            if ((data.Length >= 2) && ((data[0] & 0xff) == 0xFF) && (data[1] == 0xD8))
            {
                return "jpg";
            }
            return null;
        }

        public void Resize(int width, int height)
        {
            Resize(width, height, 0, 0, GetWidth(), GetHeight());
        }

        /// <summary>
        /// Replaces the texture with a new width x height one, bilinearly sampled from the source
        /// rectangle given in top-down pixels, and updates the pixel counters.
        /// </summary>
        public void Resize(int width, int height, int srcX, int srcY, int srcWidth, int srcHeight)
        {
            // An image in an atlas may not change size, so the call throws before doing any work.
            if (this.atlasRegion_ != null)
            {
                throw new Exception("アトラス化されています");
            }
            IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
                Texture2D tex = GetTexture2D();
                if (tex == null)
                {
                    return;
                }

                #region 縮小
                Color[] dstImg = new Color[height * width];
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        // Integer division happens before the float conversion. Shrinking 100 to
                        // 50 wide, x = 10 gives u = 20 / 100 = 0.2.
                        float u = (float)(srcX + (x * srcWidth / width)) / tex.width;
                        // Destination row 0 is the texture bottom, so it samples the bottom of the
                        // source rectangle. With a full 100-high source shrunk to 50, y = 0 gives
                        // v = (100 - 100) / 100 = 0.
                        float v = (float)(tex.height - (srcY + ((height - y) * srcHeight / height))) / tex.height;
                        dstImg[y * width + x] = tex.GetPixelBilinear(u, v);
                    }
                }
                #endregion

                // The counters swap the old area for the new one; 100x100 resized to 50x50 lowers
                // them by 7500.
                sourceImagePixels_ -= tex.width * tex.height;
                sourceImagePixels_ += width * height;
                if (Config.COUNT_ENABLE)
                {
                    Config.createImageArea_ -= tex.width * tex.height;
                    Config.createImageArea_ += width * height;
                }

                // The new texture keeps the source's format and filter mode but has no mipmaps.
                var tex2 = new Texture2D(width, height, tex.format, false);
                tex2.filterMode = tex.filterMode;
                tex2.SetPixels(dstImg);
                tex2.Apply();

                image_ = tex2;
                this.width_ = width;
                this.height_ = height;
            }, true);
        }

        public void SetFilterMode(Filter filterMode)
        {
            IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
                Texture2D tex = GetTexture2D();
                if (tex == null)
                {
                    return;
                }
                tex.filterMode = (FilterMode)filterMode;
            },
            true);
        }

        public void SetWrapMode(bool repeat)
        {
            IApplication.GetCurrentApp().RunOnUiThread(delegate()
            {
                Texture2D tex = GetTexture2D();
                if (tex == null)
                {
                    return;
                }
                tex.wrapMode = repeat ? TextureWrapMode.Repeat : TextureWrapMode.Clamp;
            },
            true);
        }

        // checkCountを更新させないことで成立
        public static void UnuseExpirationImages()
        {
            // Walks the list backwards because expired entries are removed during the loop. An
            // image's own frame limit takes precedence over the global one.
            for (int i = sourceImageList_.Size() - 1; i >= 0; i--)
            {
                Image img = (Image) sourceImageList_.elementData[i];

                int validateFrames = img.localSourceImageValidateFrames_;
                if (validateFrames == -1)
                {
                    validateFrames = sourceImageValidateFrames_;
                }

                // With a limit of 30, Config.checkCount_ at 100 and the image's count at 60, the
                // age is 40, which is over 30, so the image expires. Locked images never expire
                // here.
                if ((validateFrames > 0) && !img.lockExpiration_ && ((Config.checkCount_ - img.checkCount_) > validateFrames))
                {
                    if (img.isCreateImage_ || img.isForceExpiration_)
                    {
                        img.Dispose();
                    }
                    else
                    {
                        img.Unuse();
                    }
                    // The same single-removal guard as the eviction loop in Use keeps the pixel
                    // total from being reduced twice.
                    if (sourceImageList_.RemoveElement(img))
                    {
                        sourceImagePixels_ -= img.GetWidth() * img.GetHeight();	// Unuseが何もせずに戻ったとき
                    }
                }
            }
        }

        /// <summary>
        /// Fills the whole texture; row order does not matter here, so no flip is applied. Only
        /// width_ by height_ pixels are written, followed by one Apply.
        /// </summary>
        public void Clear(int color)
        {
            Color clr = Graphics.ArgbToColor(color);
            Texture2D tex = GetTexture2D();
            if (tex == null)
            {
                return;
            }
            int w = GetWidth(), h = GetHeight();
            // SetPixel is called once per pixel and the upload happens once at the end.
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    tex.SetPixel(x, y, clr);
                }
            }
            tex.Apply();
        }

        public void Clear(int x, int y, int width, int height, int color)
        {
            Color clr = Graphics.ArgbToColor(color);
            Texture2D tex = GetTexture2D();
            if (tex == null)
            {
                return;
            }
            for (int yy = 0; yy < height; yy++)
            {
                for (int xx = 0; xx < width; xx++)
                {
                    // Rows are flipped here, so (x, y) is the top-left corner in caller
                    // coordinates.
                    tex.SetPixel(x + xx, tex.height - 1 - (y + yy), clr);
                }
            }
            tex.Apply();
        }

        /// <summary>
        /// Failure when atlases are disabled. Otherwise the image is decoded if needed, taken out
        /// of its current atlas and, for a non-negative id with a texture, added to the new one.
        /// </summary>
        public Result SetImageAtlasId(int id)
        {
            if (!atlasMan_.enable_)
            {
                return Result.Failure;
            }

            CheckUse();

            atlasMan_.AtlasToImage(this); // 特に更新無しの場合でも再設定

            // The id is stored even when no texture exists yet, so a later Use adds the image to
            // that atlas; -1 simply leaves it out of any atlas.
            this.imageAtlasId_ = id;
            if ((id != -1) && (this.image_ != null))
            {
                return atlasMan_.ImageToAtlas(id, this);
            }
            else if (id == -1)
            {
                return Result.Success;
            }
            return Result.Failure;
        }

        /// <summary>
        /// Images with no source that were not made by CreateImage are disposed instead of unused
        /// when they expire. Opting in lists them with a fresh checkCount_ if they have a texture,
        /// and opting out removes them.
        /// </summary>
        public void SetExpiration(bool yes, int validateFrames = -1)
        {
            if ((src_ == null) && (file_ == null) && !isCreateImage_)
            {
                isForceExpiration_ = true;
                if (yes)
                {
                    if (!sourceImageList_.Contains(this))
                    {
                        if (image_ != null)
                        {
                            sourceImageList_.Add(this);
                            checkCount_ = Config.checkCount_;
                        }
                    }
                }
                else
                {
                    sourceImageList_.Remove(this);
                }
            }
            // yes clears the lock that frame expiry checks; a validateFrames of -1 falls back to
            // the global limit.
            this.lockExpiration_ = !yes;
            this.localSourceImageValidateFrames_ = validateFrames;
        }
        
        public bool IsExpiration()
        {
            return !lockExpiration_;
        }

        public void SetStandardResolution(int width, int height)
        {
            standardWidth_ = width;
            standardHeight_ = height;
        }

        private delegate Image CreateAsyncMethod();
        /// <summary>
        /// Returns an empty image at once. Its fields are filled later, on a background thread,
        /// from the image the delegate creates.
        /// </summary>
        private static Image CreateAsyncImage(CreateAsyncMethod method)
        {
            Image instance = new Image();
            instance.createAsyncImage(method);
            return instance;
        }

        private static object asyncImageLock_ = new object();
        internal static long asyncImageTime_ = 0;
        /// <summary>
        /// The worker starts after a 50 ms delay. asyncImageTime_ accumulates the UI time each
        /// creation takes, and new work waits while that total is 10 ms or more.
        /// </summary>
        private void createAsyncImage(CreateAsyncMethod method)
        {
            new JThread(delegate()
            {
                // The field is internal and this method only adds to it, so the wait ends only
                // when other code lowers it below 10.
                JThread.Sleep(50);
                // 解析重さ解消待機
                while (true)
                {
                    if (asyncImageTime_ < 10)
                    {
                        break;
                    }
                    JThread.Sleep(10);
                }
                // The lock runs one creation at a time and makes the measured time cover only that
                // one.
                lock (asyncImageLock_)
                {
                    long startTime = JSystem.CurrentTimeMillis();

                    IApplication.GetCurrentApp().RunOnUiThread(delegate()
                    {
                        // The delegate runs on the UI thread; its result's fields are copied into
                        // this instance, which callers already hold.
                        Image tmp = method.Invoke();

                        this.name_ = tmp.name_;
                        this.width_ = tmp.width_;
                        this.height_ = tmp.height_;
                        this.format_ = tmp.format_;
                        this.filter_ = tmp.filter_;
                        this.requestFormat_ = tmp.requestFormat_;
                        this.requestFilter_ = tmp.requestFilter_;
                        this.src_ = tmp.src_;
                        this.optSrc_ = tmp.optSrc_;
                        this.file_ = tmp.file_;
                        this.paletteFile_ = tmp.paletteFile_;
                        this.rsId_ = tmp.rsId_;
                        this.rcId_ = tmp.rcId_;
                        this.useBin_ = tmp.useBin_;
                        this.lockExpiration_ = tmp.lockExpiration_;
                        this.standardWidth_ = tmp.standardWidth_;
                        this.standardHeight_ = tmp.standardHeight_;
                        this.optimize_ = tmp.optimize_;
                        this.optimizeEx_ = tmp.optimizeEx_;
                        this.optimizeAccess_ = tmp.optimizeAccess_;
                        this.optimizeAccessL_ = tmp.optimizeAccessL_;
                        this.optimizeWidthNum_ = tmp.optimizeWidthNum_;
                        this.optimizeHeightNum_ = tmp.optimizeHeightNum_;
                        this.optimizePass_ = tmp.optimizePass_;
                        this.optimizeSeb_ = tmp.optimizeSeb_;
                        this.optimizeSebEx_ = tmp.optimizeSebEx_;
                        this.images_ = tmp.images_;
                        this.optimizeBlockWidth_ = tmp.optimizeBlockWidth_;
                        this.optimizeBlockHeight_ = tmp.optimizeBlockHeight_;
                        this.checkCount_ = tmp.checkCount_;
                        this.transparentColor_ = tmp.transparentColor_;
                        this.isDisposed_ = tmp.isDisposed_;
                        this.isCreateImage_ = tmp.isCreateImage_;
                        this.isForceExpiration_ = tmp.isForceExpiration_;
                        this.alpha_ = tmp.alpha_;
                        this.alphaType_ = tmp.alphaType_;
                        this.renderQueue_ = tmp.renderQueue_;
                        this.imageAtlasId_ = tmp.imageAtlasId_;

                        // The texture is copied last, after all other state, and image_ being
                        // non-null is what the pixel methods check.
                        this.image_ = tmp.image_;
                    }, true);

                    // Only positive durations in milliseconds are added to the shared total.
                    long nowTime = JSystem.CurrentTimeMillis() - startTime;
                    if (nowTime > 0)
                    {
                        asyncImageTime_ += nowTime;
                    }
                }
            }).Start();
        }

        // 画像が開放されていて、アトラス化もしていなかった場合は、
        // 強制的に画像を再作成
        internal void CheckUse()
        {
            if (this.image_ == null)
            {
                if ((atlasRegion_ == null) || !atlasRegion_.IsValid())
                {
                    // Exceptions from Use are caught and logged only when Config.PRINT is set, so
                    // image_ may still be null afterwards.
                    try
                    {
                        Use();
                    }
                    catch (Exception e)
                    {
                        if (Config.PRINT)
                        {
                            Log.Info("imageCheckUse", e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the text before the first comma and swaps the part after the last dot for ".opt",
        /// so "img/a.gif,x" gives "img/a.opt". A name without a dot makes Substring throw.
        /// </summary>
        public static string GetOptionFile(string file) {
		    if (file == null) {
			    return null;
			}
			file = file.Split(',')[0];
			int splitPos = file.LastIndexOf('.');
            return file.Substring(0, splitPos) + ".opt";
        }
    }
}
