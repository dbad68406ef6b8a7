/*
 * Wraps FtpWebRequest for one-shot FTP commands against a single server: download to a file or
 * byte array, upload from a file or bytes, delete, rename, make a directory, query timestamp or
 * size, and list a directory. The constructor fixes host, user and password. Each operation builds
 * a fresh request through GetFtpRequest, which also clears the error state, and runs its command
 * inside a try block. Results are reported twice: by the return value (true, data, ticks or size
 * on success; false, null or -1 on failure) and by IsError and exception. The request, response
 * and stream fields are shared and overwritten by each call, so ResponseCode reflects the last
 * response stored.
 */
using System;
using System.IO;
using System.Net;
using UnityEngine;


public class FtpClient
{
    private string host = null;
    private string user = null;
    private string pass = null;
    private FtpWebRequest ftpRequest = null;
    private FtpWebResponse ftpResponse = null;
    private Stream ftpStream = null;
    /// <summary>
    /// Chunk size for the copy loops in Download, DownloadBytes and Upload; each Read asks for at
    /// most this many bytes.
    /// </summary>
    private int bufferSize = 1024;

    // host 은 IP 주소 ( "203.0.113.12" ) or "ftp://203.0.113.12" // 접속 주소
    public FtpClient( string hostIP, string userName, string password )
    {
        if ( hostIP.IndexOf( "ftp://" ) < 0 )
        {
            //hostIP 가 "ftp://" 를 포함하지 않았다면 앞에 ftp:// 문자열을 더하여 완성해 준다.
            hostIP = string.Format( "ftp://{0}", hostIP );
        }

        host = hostIP;        // 접속 주소
        user = userName;      // 접속 ID
        pass = password;      // 접속 PW
    }

    // 응답한 코드 값
    public FtpStatusCode ResponseCode { get { return ftpResponse != null ? ftpResponse.StatusCode : 0; } }

    // 에러 여부
    public bool IsError { get; private set; }

    // 예외처리
    public Exception exception { get; private set; }


    // 해당 경로에 연결. ( 기본 ftp , path : FtpUpdate )
    private FtpWebRequest GetFtpRequest( string path )
    {
        // Resets IsError and exception before every command, so a failure from the previous call
        // does not carry over into the next one; it also writes a log line.
        SetResultState( false );

        Uri serverUri = new Uri( string.Format( "{0}/{1}", host, path ) );

        FtpWebRequest ftp = ( FtpWebRequest )WebRequest.Create( serverUri );


        ftp.Credentials = new NetworkCredential( user, pass );
        // Binary mode sends bytes unchanged, passive mode has the client open the data connection,
        // and no keep-alive closes the control connection after each request.
        ftp.UseBinary = true;
        ftp.UsePassive = true;
        ftp.KeepAlive = false;


        return ftp;
    }

    // 반환값 로그 출력
    private void LogResponse( FtpWebResponse response )
    {
        string logText = null;
        logText = string.Format( "Length : {0} / Code : {1} / Desc : {2}" , response.ContentLength , response.StatusCode , response.StatusDescription );
        Debug.Log( logText );
    }

    //에러 처리
    // is_error:Success or Failed, ex:Exception
    private void SetResultState( bool is_error , System.Exception ex = null )
    {
        // The single place IsError and exception are written; a success call passes false and no
        // exception, which resets exception to null.
        IsError = is_error;
        exception = ex;

        Debug.Log( string.Format( "Error = {0}, Ex : {1}" , IsError , exception != null ? exception.Message : null ) );
    }






    // FTP 에서 ( AgeOfSolitaire , FtpUpdate ) 가져온다. 
    // remoteFile = 원격 접속에서 가져올 파일명
    // localFile = 로컬에 저장할 파일명
    /// <summary>
    /// FTP 에서 ( AgeOfSolitaire , FtpUpdate ) 폴더를 다운 받는다.
    /// </summary>
    /// <param name="remoteFile">가져올 파일명을 적는다.</param>
    /// <param name="localFile">다운 받을 파일의 경로.</param>

    public bool Download( string remoteFile , string localFile )
    {
        try
        {
            ftpRequest = GetFtpRequest( remoteFile );
            ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;
            ftpResponse = ( FtpWebResponse )ftpRequest.GetResponse( );
            ftpStream = ftpResponse.GetResponseStream();

            Stream fs = new FileStream( localFile , System.IO.FileMode.Create );
            byte[ ] buffers = new byte[ bufferSize ];
            while ( true )
            {
                // Read returns 0 only at the end of the stream, which ends the loop; a shorter
                // read just writes fewer bytes, so the file gets exactly what the server sent.
                int readBytes = ftpStream.Read( buffers , 0 , bufferSize );
                if ( readBytes > 0 )
                {
                    fs.Write( buffers , 0 , readBytes );
                }
                else
                {
                    break;
                }
            }

            // Closes the local file, then the network stream, then the response; the request field
            // is then cleared because each command uses a new request.
            fs.Close();
            ftpStream.Close();
            ftpResponse.Close();

            ftpRequest = null;

            SetResultState( false );
            return true;
        }
        catch ( Exception ex )
        {
            // Any exception, a WebException from GetResponse or an IOException from the local file
            // alike, lands here and makes the method return false.
            Debug.Log( ex.ToString( ) );
            SetResultState( true , ex );
        }
        return false;
    }






    // Bytes 로 반환
    public byte[] DownloadBytes( string remoteFile )
    {
        try
        {
            ftpRequest = GetFtpRequest( remoteFile );
            ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;
            ftpResponse = ( FtpWebResponse )ftpRequest.GetResponse( );
            ftpStream = ftpResponse.GetResponseStream( );

            // The MemoryStream grows with the data, so no size needs to be known in advance.
            MemoryStream fs = new MemoryStream();
            byte[ ] buffers = new byte[ bufferSize ];
            while ( true )
            {
                int readBytes = ftpStream.Read( buffers , 0 , bufferSize );
                if ( readBytes > 0 )
                {
                    fs.Write( buffers , 0 , readBytes );
                }
                else
                {
                    break;
                }
            }

            // Logs length, status code and description of the reply before it is closed.
            LogResponse( ftpResponse );
            ftpStream.Close();
            ftpResponse.Close();

            ftpRequest = null;

            SetResultState( false );
            // ToArray returns the collected bytes; an empty remote file gives a zero-length array,
            // which differs from the null returned on failure.
            return fs.ToArray( );
        }
        catch ( System.Net.WebException ex )
        {
            // On a WebException the server's reply is kept in ftpResponse so ResponseCode can
            // report the FTP status after the failure; when ex.Response is null the cast yields
            // null and ResponseCode returns 0.
            ftpResponse = ( FtpWebResponse )ex.Response;
            Debug.Log( ex.ToString( ) );
            SetResultState( true , ex );
        }
        catch ( Exception ex )
        {
            Debug.Log( ex.ToString( ) );
            SetResultState( true , ex );
        }
        return null;
    }





    // FTP 에 업로드
    // remoteFile = 원격 접속에서 업로드 시킬 파일명
    // localFile = 로컬 파일 위치
    public bool Upload( string remoteFile , string localFile )
    {
        try
        {
            //remoteFile 경로에 우리의 Ftp 명령어를 보냄. path : AgeOfSolitaire , ftpUpdate .
            ftpRequest = GetFtpRequest( remoteFile );
            ftpRequest.Method = WebRequestMethods.Ftp.UploadFile;

            // GetRequestStream opens the data connection, and the bytes travel as they are written
            // into it.
            ftpStream = ftpRequest.GetRequestStream();

            // FileMode.Open requires localFile to exist; otherwise the exception is caught and the
            // method returns false.
            Stream fs = new FileStream( localFile , System.IO.FileMode.Open );
            byte[ ] buffers = new byte[ bufferSize ];
            while ( true )
            {
                int readBytes = fs.Read( buffers , 0 , bufferSize );
                if ( readBytes > 0 )
                {
                    ftpStream.Write( buffers , 0 , readBytes );
                }
                else
                {
                    break;
                }
            }

            fs.Close();
            // Closing the request stream ends the upload; no response is fetched here, so
            // ftpResponse and ResponseCode still hold the reply of an earlier operation.
            ftpStream.Close();

            ftpRequest = null;

            SetResultState( false );
            return true;
        }
        catch ( Exception ex )
        {
            Debug.Log( ex.ToString( ) );
            SetResultState( true , ex );
        }
        return false;
    }



    // FTP 에 업로드 
    // remoteFile = 원격 접속에서 업로드 시킬 파일명
    // uploadBytes = 업로드할 데이터
    public bool UploadBytes( string remoteFile , byte[ ] uploadBytes )
    {
        try
        {
            ftpRequest = GetFtpRequest( remoteFile );
            ftpRequest.Method = WebRequestMethods.Ftp.UploadFile;
            ftpStream = ftpRequest.GetRequestStream();
            // The whole array goes out in one write; a null uploadBytes throws on Length and is
            // reported as a failure like any other error.
            ftpStream.Write( uploadBytes , 0 , uploadBytes.Length );
            ftpStream.Close();

            ftpRequest = null;

            SetResultState( false );
            return true;
        }
        catch ( Exception ex )
        {
            Debug.Log( ex.ToString( ) );
            SetResultState( true , ex );
        }
        return false;
    }







    public bool Delete( string deleteFile )
    {
        try
        {
            ftpRequest = GetFtpRequest( deleteFile );
            ftpRequest.Method = WebRequestMethods.Ftp.DeleteFile;
            // The reply is fetched only to complete the command and is closed at once; success
            // means GetResponse returned without throwing.
            ftpResponse = ( FtpWebResponse )ftpRequest.GetResponse( );
            ftpResponse.Close();

            ftpRequest = null;

            SetResultState( false );
            return true;
        }
        catch ( Exception ex )
        {
            Debug.Log( ex.ToString( ) );
            SetResultState( true , ex );
        }
        return false;
    }




    public bool Rename( string currentFileNameAndPath , string newFileName )
    {
        try
        {
            ftpRequest = GetFtpRequest( currentFileNameAndPath );
            ftpRequest.Method = WebRequestMethods.Ftp.Rename;
            // RenameTo holds the new name exactly as passed; it is not joined with host, so the
            // server decides how it is resolved.
            ftpRequest.RenameTo = newFileName;
            ftpResponse = ( FtpWebResponse )ftpRequest.GetResponse( );

            ftpResponse.Close();

            ftpRequest = null;

            SetResultState( false );
            return true;
        }
        catch ( Exception ex )
        {
            Debug.Log( ex.ToString( ) );
            SetResultState( true , ex );
        }
        return false;
    }




    public bool CreateDirectory( string newDirectory )
    {
        try
        {
            ftpRequest = GetFtpRequest( newDirectory );
            ftpRequest.Method = WebRequestMethods.Ftp.MakeDirectory;
            ftpResponse = ( FtpWebResponse )ftpRequest.GetResponse( );
            // Logs the server's reply to the directory creation before closing it.
            LogResponse( ftpResponse );
            ftpResponse.Close();

            ftpRequest = null;

            SetResultState( false );
            return true;
        }
        catch ( Exception ex )
        {
            Debug.Log( ex.ToString( ) );
            SetResultState( true , ex );
        }
        return false;
    }

    public long GetFileModifiedDateTime( string fileName )
    {
        try
        {
            ftpRequest = GetFtpRequest( fileName );
            ftpRequest.Method = WebRequestMethods.Ftp.GetDateTimestamp;
            ftpResponse = ( FtpWebResponse )ftpRequest.GetResponse( );
            // LastModified is returned as Ticks; a real timestamp never has negative ticks, so the
            // -1 failure value cannot be mistaken for one.
            DateTime modiTime = ftpResponse.LastModified;
            long ticks = modiTime.Ticks;
            ftpResponse.Close();

            ftpRequest = null;

            SetResultState( false );
            return ticks;
        }
        catch ( Exception ex )
        {
            Debug.Log( ex.ToString( ) );
            SetResultState( true , ex );
        }
        return -1;
    }

    public long GetFileSize( string fileName )
    {
        try
        {
            ftpRequest = GetFtpRequest( fileName );
            ftpRequest.Method = WebRequestMethods.Ftp.GetFileSize;
            ftpResponse = ( FtpWebResponse )ftpRequest.GetResponse( );
            LogResponse( ftpResponse );
            // For the size command ContentLength carries the remote file's size, which is returned
            // as is.
            long fileSize = ftpResponse.ContentLength;
            ftpResponse.Close();

            ftpRequest = null;

            SetResultState( false );
            return fileSize;
        }
        catch ( Exception ex )
        {
            Debug.Log( ex.ToString( ) );
            SetResultState( true , ex );
        }
        return -1;
    }

    public string[ ] DirectoryListSimple( string directory )
    {
        try
        {
            ftpRequest = GetFtpRequest( directory );
            ftpRequest.Method = WebRequestMethods.Ftp.ListDirectory;
            ftpResponse = ( FtpWebResponse )ftpRequest.GetResponse( );
            ftpStream = ftpResponse.GetResponseStream();

            StreamReader reader = new StreamReader(ftpStream);
            string file_list = reader.ReadToEnd( );
            // Removes carriage returns and trailing whitespace before splitting on newline, so
            // "a.txt\r\nb.txt\r\n" becomes ["a.txt", "b.txt"]; an empty listing yields one empty
            // string, not an empty array.
            file_list = file_list.Replace( "\r" , string.Empty ).TrimEnd( );
            reader.Close( );

            ftpStream.Close();
            ftpResponse.Close();

            ftpRequest = null;

            SetResultState( false );

            return file_list.Split( "\n".ToCharArray( ) );
        }
        catch ( Exception ex )
        {
            Debug.Log( ex.ToString( ) );
            SetResultState( true , ex );
        }
        return null;
    }

    public string[ ] DirectoryListDetailed( string directory )
    {
        try
        {
            ftpRequest = GetFtpRequest( directory );
            ftpRequest.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
            ftpResponse = ( FtpWebResponse )ftpRequest.GetResponse( );
            ftpStream = ftpResponse.GetResponseStream();

            StreamReader reader = new StreamReader(ftpStream);
            string file_list = reader.ReadToEnd( );
            // Same clean-up as DirectoryListSimple; each element is one raw line of the detailed
            // listing, whose layout is set by the server, so callers parse it themselves.
            file_list = file_list.Replace( "\r" , string.Empty ).TrimEnd( );
            reader.Close( );

            ftpStream.Close();
            ftpResponse.Close();

            ftpRequest = null;

            SetResultState( false );

            return file_list.Split( "\n".ToCharArray( ) );
        }
        catch ( Exception ex )
        {
            Debug.Log( ex.ToString( ) );
            SetResultState( true , ex );
        }
        return null;
    }
}


/// <summary>
/// Bundles an FTP job's completion and success flags, the client used, the player data and the
/// remote path; nothing in this class sets them beyond the field initializers.
/// </summary>
[System.Serializable]
public class FtpUserResult
{
    public bool is_complete;
    public bool is_success;

    public FtpClient ftpClient = null;


    public CPlayerData userInfo = null;


    public string ftpPath;

    public FtpUserResult( )
    {
    }
}
