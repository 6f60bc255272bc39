/*
 * Parses and formats I/O address text: the first character picks the input or output area, the
 * second a data type letter, and the rest a byte offset, while bit addresses have no type letter
 * and put an underscore between byte and bit offset. The constructor hands the text to Set, which
 * fills the fields; Size maps the type to a byte count and ToString rebuilds the text from the
 * fields.
 */
using System;

namespace MelmeVia
{
    class ABSIOAddress
    {

        // constants

        public const char AREA_IN = 'I';
        public const char AREA_OUT = 'Q';

        /// <summary>
        /// Bit addresses carry no type letter in their text, so a space marks them, and ToString
        /// leaves it out.
        /// </summary>
        public const char DATA_TYPE_BOOL = ' ';
        public const char DATA_TYPE_UI1  = 'B';
        public const char DATA_TYPE_UI2  = 'W';
        public const char DATA_TYPE_UI4  = 'D';
        public const char DATA_TYPE_R4   = 'F';


        // members

        private char m_cArea;
        private char m_cDataType;
        private int  m_lOffset;
        
        // properties
        
        public char Area
        {
            get { return m_cArea; }
            set { m_cArea = value; }
        }
        public int BitOffset
        {
            get { return m_lBitOffset; }
            set { m_lBitOffset = value; }
        }
        public char DataType
        {
            get { return m_cDataType; }
            set { m_cDataType = value; }
        }
        public int Offset
        {
            get { return m_lOffset; }
            set { m_lOffset = value; }
        }
        public int Size
        {
            get
            {
                // A bit address counts as one byte; an unrecognised type gives 0.
                switch( m_cDataType )
                {
                    case DATA_TYPE_BOOL: case DATA_TYPE_UI1:
                        return 1;
                    case DATA_TYPE_UI2:
                        return 2;
                    case DATA_TYPE_UI4:
                        return 4;
                    case DATA_TYPE_R4:
                        return 4;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// -1 means the address is not a bit address; Set writes it for every typed address.
        /// </summary>
        int m_lBitOffset = -1;

        // constructor

        public ABSIOAddress( string oAddress )
        {
            Set( oAddress );
        }

        // methods
        
        public override string ToString()
        {
            if( m_cDataType == DATA_TYPE_BOOL )
            {
                return m_cArea.ToString() + m_lOffset.ToString().PadLeft(3,'0') + '_' + m_lBitOffset.ToString();
            }
            else
            {
                return m_cArea.ToString() + m_cDataType + m_lOffset.ToString().PadLeft(3,'0');
            }
        }

        public void Set( string oAddress )
        {
            if( oAddress.Length > 0 )
            {
                 m_cArea = ( oAddress.ToUpper()[0] == AREA_IN ) ? AREA_IN : AREA_OUT;
            }
            else
            {
                 m_cArea = AREA_OUT;
            }
            // Text of two characters or fewer, such as "I5", becomes bit address 0_0 of its area.
            if( oAddress.Length > 2 )
            {
                try
                {
                    if( oAddress.ToUpper()[1] == DATA_TYPE_UI1 )
                    {
                        m_cDataType = DATA_TYPE_UI1;
                        m_lBitOffset = -1;
						m_lOffset = Convert.ToInt32( oAddress.Substring( 2 ) );
                    }
                    else if( oAddress.ToUpper()[1] == DATA_TYPE_UI2 )
                    {
                        m_cDataType = DATA_TYPE_UI2;
                        m_lBitOffset = -1;
						m_lOffset = Convert.ToInt32( oAddress.Substring( 2 ) );
                    }
                    else if( oAddress.ToUpper()[1] == DATA_TYPE_UI4 )
                    {
                        m_cDataType = DATA_TYPE_UI4;
                        m_lBitOffset = -1;
						m_lOffset = Convert.ToInt32( oAddress.Substring( 2 ) );
                    }
                    else if( oAddress.ToUpper()[1] == DATA_TYPE_R4 )
                    {
                        m_cDataType = DATA_TYPE_R4;
                        m_lBitOffset = -1;
						m_lOffset = Convert.ToInt32( oAddress.Substring( 2 ) );
                    }
                    else
                    {
                        m_cDataType = DATA_TYPE_BOOL;
                        // For "I5_3" the underscore is at index 2, so Substring(1, 1) gives offset
                        // 5 and the text after it gives bit 3. Without an underscore, IndexOf
                        // returns -1, the length becomes -2 and the call throws into the catch
                        // below.
                        m_lOffset = Convert.ToInt32( oAddress.Substring( 1, oAddress.IndexOf('_')-1 ) );
                        m_lBitOffset = Convert.ToInt32( oAddress.Substring( oAddress.IndexOf('_')+1 ) );
                    }
                }
                catch( Exception )
                {
                    // The data type was already assigned before the conversion, so a failed parse
                    // keeps the new type with both offsets set to 0.
                    m_lOffset = 0;
                    m_lBitOffset = 0;
                }
            }
            else
            {
                m_cDataType = DATA_TYPE_BOOL;
                m_lOffset = 0;
                m_lBitOffset = 0;
            }
          
        }
    }

}
