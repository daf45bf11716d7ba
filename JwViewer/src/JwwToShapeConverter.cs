/*
 * Turns parsed Jw drawing records into viewer shapes by testing each record's type. A text record
 * that starts with the image marker is tried as an image first. For JWW the image comes from the
 * embedded images given to the constructor, and is gunzipped when its name ends in .gz. For JWC it
 * is read from the file path in the text. If no image can be built, the record becomes a hatch
 * shape instead of text.
 */
using System.IO;
using System.IO.Compression;

namespace JwViewer
{
	using JwFile = global::JwFile;
	using JwShape = JwViewer.Shape;
	/// <summary>
	/// JwwデータをShapeに変換するClass
	/// </summary>
	public class JwwToShapeConverter
	{
		//=====================================================================
		//  フィールド
		//=====================================================================
		private JwFile.JwwImage[]? mImages;

		//=====================================================================
		//  メソッド
		//=====================================================================
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public JwwToShapeConverter(JwFile.JwwImage[]? images)
		{
			// May be null; then every JWW image lookup fails and image records fall back to hatch
			// shapes.
			this.mImages = images;
		}

		/// <summary>
		/// JwFigureをJwShapeに変換する
		/// </summary>
		public JwShape.JwShape? Convert(JwFile.JwwData jd)
		{
			// This test must come before the plain JwwMoji branch, which would otherwise take
			// image records as ordinary text.
			if (jd is JwFile.JwwMoji js && js.Text.StartsWith("^@BM"))
			{
				var shape = CreateImageShape(js);
				if (shape != null)
					return shape;
				else
					return new JwShape.JwwHatchShape(js);
			}
			else if (jd is JwFile.JwwTen ten)
				return new JwShape.JwwDotShape(ten);
			else if (jd is JwFile.JwwSen sen)
				return new JwShape.JwwLineShape(sen);
			else if (jd is JwFile.JwwEnko enko)
				return new JwShape.JwwArcShape(enko);
			else if (jd is JwFile.JwwSunpou sunpou)
				return new JwShape.JwwDimShape(sunpou);
			else if (jd is JwFile.JwwMoji moji)
				return new JwShape.JwwTextShape(moji);
			else if (jd is JwFile.JwwSolid solid)
				return new JwShape.JwwSolidShape(solid);
			else if (jd is JwFile.JwwBlock blk)
				return new JwShape.JwwBlockShape(blk);
			else
				return null;
		}
        /// <summary>
        /// JWC records are tested for fewer kinds than JWW; any other type yields null.
        /// </summary>
        public JwShape.JwShape? Convert(JwFile.JwcData jd)
        {
            if (jd is JwFile.JwcMoji js && js.Text.StartsWith("^@BM"))
            {
                var shape = CreateImageShape(js);
                if (shape != null)
                    return shape;
                else
                    return new JwShape.JwwHatchShape(js);
            }
            else if (jd is JwFile.JwcTen ten)
                return new JwShape.JwwDotShape(ten);
            else if (jd is JwFile.JwcSen sen)
                return new JwShape.JwwLineShape(sen);
            else if (jd is JwFile.JwcEnko enko)
                return new JwShape.JwwArcShape(enko);
            else if (jd is JwFile.JwcMoji moji)
                return new JwShape.JwwTextShape(moji);
            else
                return null;
        }

		// 画像信号JwwMOJI
		private JwShape.JwwImageShape? CreateImageShape(JwFile.JwwMoji js)
		{
			if (mImages == null)
				return null;
			// Drops the four-character marker and keeps the first comma-separated field as the
			// path, with backslashes turned into forward slashes.
			var items = js.Text.Substring(4).Split(',');
			var path	= items[0].Replace("\\", "/");

			if( path.StartsWith("%temp%", System.StringComparison.OrdinalIgnoreCase) ){
				var name = path.Substring(6);
				// Matches embedded images by name with a trailing .gz ignored, so an entry named
				// x.bmp.gz matches the name x.bmp. Only the first match is used.
				var image= System.Array.Find<JwFile.JwwImage>( mImages, x => x.ImageName.EndsWith(".gz") ? name == x.ImageName.Substring(0, x.ImageName.Length - 3) : name == x.ImageName );
				if( image != null ){
					try{
						if (image.ImageName.EndsWith(".gz")){
							using var src = new MemoryStream(image.Buffer);
							using var gz	= new GZipStream(src, CompressionMode.Decompress);
							using var dst = new MemoryStream();
							gz.CopyTo(dst);
							var jis = new JwShape.JwwImageShape(js);
							if (jis.Setup(dst))
								return jis;
						}else{
							// Stored uncompressed: the bytes are the image file itself.
							var jis = new JwShape.JwwImageShape(js);
							if (jis.Setup(new MemoryStream(image.Buffer)))
								return jis;
						}
					}catch( System.Exception ){
						// Any exception while decompressing or setting up the image is swallowed.
						// The method then returns null and the caller falls back to a hatch shape.
						;
					}
				}
			}
			return null;
		}
        // 画像信号JwcMOJI
        private JwShape.JwwImageShape? CreateImageShape(JwFile.JwcMoji js)
        {
            var items = js.Text.Substring(4).Split(',');
            var path = items[0].Replace("\\", "/");

            // The path is used as it stands on the local file system; a missing file goes straight
            // to null.
            if (File.Exists(path))
            {
                try
                {
                    using (var src = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        using (var dst = new MemoryStream())
                        {
                            // The buffer size is the file length. An empty file gives a size of
                            // zero, which CopyTo rejects, and the catch then yields null.
                            src.CopyTo(dst, (int)src.Length);
                            var jis = new JwShape.JwwImageShape(js);
                            if (jis.Setup(dst))
                                return jis;
                        }
                    }
                }
                catch (System.Exception)
                {
                    ;
                }
            }
            return null;
        }
    }
}
