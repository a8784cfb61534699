/*
 * Declares four status enums: version check result, download result, file type and update result.
 */
using UnityEngine;

namespace VelbeRio.Updater {
public enum CheckResult
   {
      NeedUpdate,
      VersionOK,
      Error
   };

public enum  DownloadResult
   {
      DROk,
      DRFailed
   };
  
public enum FileType
{
	FTUnknown,
   FTText,
   FTTexture,        	
   FTBinary
};


public enum UpdateResult
{
   Done,
   NeedUpdate,
   Error,          
   DoneNoFile
};

}
