/*
 * Loads a binary table from a Resources TextAsset. A header read from the asset's buffer gives the
 * record count, then that many records of type T are read one after another from the same buffer,
 * so list order follows file order. It returns null when the asset is missing.
 */
using System.Collections.Generic;
using UnityEngine;
using XX_cont;
using XXBDT;


namespace EVBEZA
{
	public class BinData
	{
		public BinData()
		{
		}

		public static List<T> GetBinDataByFilePath<T>(string strFilePath) where T : XX_cont.tsf4g_csharp_interface, new()
		{
			List<T> pDataList = null;
			BDTError.ErrorType e = BDTError.ErrorType.TDR_NO_ERROR;
			TextAsset binAsset = Resources.Load(strFilePath) as TextAsset;
			if (binAsset!=null)
			{
				byte[] pFileContext = binAsset.bytes;
				TdrReadBuf pTdrReadBuf = new TdrReadBuf(ref pFileContext,pFileContext.Length);
				pTdrReadBuf.disableEndian ();
				TResHeadAll pResHead = new TResHeadAll();
				pResHead.load(ref pTdrReadBuf);
				int nCount = pResHead.mHead.iCount;
				pDataList = new List<T>(nCount);
				for (int i = 0; i < nCount; i++)
				{   
					T pData = default (T)==null? new T():default (T);
					e = pData.load( ref pTdrReadBuf , 0 );	
					pDataList.Add(pData);
				}
			}			
			return pDataList;
		}
	}
}
