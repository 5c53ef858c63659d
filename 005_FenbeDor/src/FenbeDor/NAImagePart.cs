/*
 * An image part that loads its pixel data lazily. getImpl copies the part's bytes into its
 * temporary file and wraps that file in an NAImageDotNet, and every pixel, size, resolution and
 * color getter goes through getImpl. The format comes from the file's leading bytes when the data
 * is in an external file, and otherwise from the name's extension. A counter lets several users
 * share the decoded image: addCountForFreeing raises it, and freeMemory lowers it and drops the
 * image at zero.
 */
using System;
using RalleRio;
using NCommon;
namespace FenbeDor
{
	class NAImagePart : NAPart
	{
		public UInt32 mReferenceCount;
		private NAImageBase mImageImpl;
		public Image.Format mImageType;
		/// <summary>
		/// This flag is passed to NAImageDotNet only when getImpl first builds the image, so
		/// setLoadInMemory has to be called before that to take effect.
		/// </summary>
		public Boolean mLoadInMemory;
		public Boolean mRenderingToCoreGraphics;
		public NAImagePart(NAPackage pPackage, String pName)
			: base(pPackage, pName, Part.Type.Image)
		{
			mRenderingToCoreGraphics = false;
			mImageType = Image.Format.unknown;			
			mImageImpl = null;
			mReferenceCount = 0;
			mLoadInMemory = true;
		}
		public NAImagePart(NAPackage pPackage, String pName, Part.Type pType)
			: base(pPackage, pName, pType)
		{
			mRenderingToCoreGraphics = false;
			mImageType = Image.Format.unknown;			
			mImageImpl = null;
			mReferenceCount = 0;
			mLoadInMemory = true;
		}
		~NAImagePart()
		{
			freeMemory();
		}
		public void addCountForFreeing()
		{
			mReferenceCount++;
		}
		public void setRenderingToCoreGraphics(Boolean pRenderingToCoreGraphics)
		{
			mRenderingToCoreGraphics = pRenderingToCoreGraphics;
		}
		/// <summary>
		/// After two addCountForFreeing calls, the first freeMemory leaves the count at 1 and keeps
		/// the image, and the second brings it to 0 and drops it. With the count already at 0, the
		/// image is dropped at once.
		/// </summary>
		public void freeMemory()
		{
			if(mReferenceCount != 0)
			{
				mReferenceCount--;
			}
			if(mImageImpl != null && mReferenceCount == 0)
			{
				mImageImpl = null;
			}
		}
		/// <summary>
		/// Sniffs the first three bytes of the file. It returns unknown if the file cannot be
		/// opened or if eof is reported after any of the three reads.
		/// </summary>
		public static Image.Format getFormat(String pFile)
		{
			NFile file = new NFile();
			file.openReadBinary(pFile);
			if (!file.isOpen())
			{
				return Image.Format.unknown;
			}
			byte buf0 = (byte)file.getChar();
			if (file.eof())
			{
				return Image.Format.unknown;
			}
			byte buf1 = (byte)file.getChar();
			if (file.eof())
			{
				return Image.Format.unknown;
			}
			byte buf2 = (byte)file.getChar();
			if (file.eof())
			{
				return Image.Format.unknown;
			}
			file.close();
			// This test comes before the general II test, because these bytes also start with II
			// and would otherwise be reported as TIFF.
			if(buf0 == 'I' && buf1 == 'I' && buf2 == 0xBC)
			{
				return Image.Format.hdphoto;
			}
			if (buf0 == 'I' && buf1 == 'I' || buf0 == 'M' && buf1 == 'M')
			{
				return Image.Format.tiff;
			}
			if (buf0 == 0xFF && buf1 == 0xD8)
			{
				return Image.Format.jpeg;
			}
			if (buf0 == 0x89 && buf1 == 'P' && buf2 == 'N')
			{
				return Image.Format.png;
			}
			return Image.Format.unknown;
		}
		public Image.Format getFormat()
		{
			// Unknown is never treated as cached, so a part whose format could not be found is
			// checked again on every call.
			if (mImageType != Image.Format.unknown)
			{
				return mImageType;
			}
			if (mDataSource == DataSourceType.ExternalFile)
			{
				mImageType = getFormat(getExternalFile());				
				return mImageType;
			}
			// Only the last four characters of the lowercased name are compared. For example,
			// Photo.JPG gives jpeg, while Photo.jpeg or Photo.tiff stays unknown.
			NStringAdapter lowerCaseName = new NStringAdapter();
			lowerCaseName.initWithString(getName());
			lowerCaseName = lowerCaseName.toLowerCase().substr(lowerCaseName.length() - 4, 4);
			if (lowerCaseName.mString == ".png")
			{
				mImageType = Image.Format.png;
			}
			if (lowerCaseName.mString == ".jpg")
			{
				mImageType = Image.Format.jpeg;
			}
			if (lowerCaseName.mString == ".tif")
			{
				mImageType = Image.Format.tiff;
			}
			if (lowerCaseName.mString == ".wdp")
			{
				mImageType = Image.Format.hdphoto;
			}
			return mImageType;
		}
		public uint getRawDataSize()
		{
			switch (mDataSource)
			{
				case DataSourceType.SourcePackage:
					return getPackage().getSource().getPartDataSize(getName());
				case DataSourceType.ExternalFile:
					return NFile.getFileSizeOf(getExternalFile());
				default:
					throw new System.Exception("ERR_ACCESS_IMAGE_NOT_IN_MEMORY"); 
			}
		}
		public Boolean isInverted()
		{
			return getImpl().isInverted();
		}
		public Boolean getRawData(byte[] pBuffer, uint pSize)
		{
			// The buffer must hold the whole part; a smaller size returns false without copying.
			if (pSize < getRawDataSize())
			{
				return false;
			}
			switch (mDataSource)
			{
				case DataSourceType.SourcePackage:
					getPackage().getSource().copyPartDataInMemory(getName(), mReaderID, pBuffer, pSize);
					return true;
				case DataSourceType.ExternalFile:
					NFile.copyFileToBuffer(getExternalFile(), pBuffer, pSize);
					return true;
				default:
					throw new System.Exception("ERR_ACCESS_IMAGE_NOT_IN_MEMORY"); 
			}
		}
		public void setLoadInMemory(Boolean pLoadInMemory)
		{
			mLoadInMemory = pLoadInMemory;
		}
		public Boolean getLoadInMemory()
		{
			return mLoadInMemory;
		}
		public static NAImagePart factory(NAPackage pPackage, String pName)
		{
			NAImagePart a = new NAImagePart(pPackage, pName);
			if (a == null)
			{
				throw new System.Exception("ERR_OUT_OF_MEMORY");
			}
			return a;
		}
		public void initialize()
		{
			if (mImageImpl != null)
			{
				mImageImpl = null;
			}
		}
		/// <summary>
		/// The buffer goes into the temporary file and ExternalFile is set before getImpl. That way
		/// getImpl's copyDataToFile returns at once and the image is built from these bytes.
		/// </summary>
		public void initializeRaw(byte[] pBuffer, uint pLen)
		{				
			NFile.copyBufferToFile(pBuffer, pLen, getExternalFile());
			mDataSource = DataSourceType.ExternalFile;
			getImpl();
		}
		/// <summary>
		/// Building the image needs a file on disk, so copyDataToFile runs first. The format is
		/// worked out at this point and passed along with mLoadInMemory.
		/// </summary>
		public NAImageBase getImpl()
		{
			if (mImageImpl == null)
			{				
				copyDataToFile();
				mImageImpl = new NAImageDotNet(getExternalFile(), mLoadInMemory, getFormat());				
			}
			return mImageImpl;
		}
		public byte[] getImageBuffer()
		{
			return getImpl().getImageBuffer();
		}
		public byte[] getPreMultipliedImageBuffer()
		{
			return getImpl().getPreMultipliedImageBuffer();
		}
		public uint getImageBufferSize()
		{
			return getImpl().getImageBufferSize();
		}
		public uint getWidthInPixels()
		{
			return getImpl().getWidthInPixels();
		}
		public uint getHeightInPixels()
		{
			return getImpl().getHeightInPixels();
		}
		public double getXResolution()
		{
			return getImpl().getXResolution();
		}
		public double getYResolution()
		{
			return getImpl().getYResolution();
		}
		public Image.ColorType getColorType()
		{
			return getImpl().getColorType();
		}
		public Image.BitDepth getBitDepth()
		{
			return getImpl().getBitDepth();
		}
		public override void accept(NAPackageVisitor pVisitor)
		{
			pVisitor.visit(this);
		}
		public override void accept(NADocumentVisitor pVisitor)
		{
		   pVisitor.visit(this);
		}
		public override void accept(NAPageVisitor pVisitor)
		{
			pVisitor.visit(this);
		}
	}
}
