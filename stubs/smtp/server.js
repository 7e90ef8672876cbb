// Stands in for the SMTP servers that the site's System.Net.Mail.SmtpClient sends through (the sender
// accounts' SMTP_HOST_NAME/SMTP_PORT/USE_SSL rows, smtp.gmail.com:587 in the timers): an smtp-server on
// 127.0.0.1:SMTP_PORT (2525) that takes any AUTH PLAIN/LOGIN user and password, or none, with or without
// STARTTLS, and keeps each message in MAIL_DIR (run/mail) as <timestamp>-<n>.eml, the raw RFC 822 text as
// received, beside <timestamp>-<n>.json with the envelope. STARTTLS uses a self-signed certificate for
// localhost and 127.0.0.1 that is made at first start in SMTP_TLS_DIR (run/smtp: key.pem, cert.pem).
'use strict';

const fs = require('fs');
const path = require('path');
const { execFileSync } = require('child_process');
const { SMTPServer } = require('smtp-server');

const ROOT = path.resolve(__dirname, '..', '..');
const PORT = Number(process.env.SMTP_PORT || 2525);
const HOST = process.env.SMTP_HOST || '127.0.0.1';
const MAIL_DIR = path.resolve(process.env.MAIL_DIR || path.join(ROOT, 'run', 'mail'));
const TLS_DIR = path.resolve(process.env.SMTP_TLS_DIR || path.join(ROOT, 'run', 'smtp'));

function log(...args) {
  console.log(new Date().toISOString(), ...args);
}

// A self-signed certificate (also its own CA, so that it can be added to a trust store as a root).
function tlsFiles() {
  const key = path.join(TLS_DIR, 'key.pem');
  const cert = path.join(TLS_DIR, 'cert.pem');
  if (!fs.existsSync(key) || !fs.existsSync(cert)) {
    fs.mkdirSync(TLS_DIR, { recursive: true });
    execFileSync('openssl', [
      'req', '-x509', '-newkey', 'rsa:2048', '-nodes', '-sha256', '-days', '3650',
      '-keyout', key, '-out', cert, '-subj', '/CN=localhost/O=SMTP stand-in',
      '-addext', 'subjectAltName=DNS:localhost,DNS:127.0.0.1,IP:127.0.0.1',
      '-addext', 'basicConstraints=critical,CA:TRUE',
      '-addext', 'keyUsage=critical,digitalSignature,keyEncipherment,keyCertSign',
      '-addext', 'extendedKeyUsage=serverAuth',
    ], { stdio: ['ignore', 'ignore', 'pipe'] });
    log('made a self-signed certificate in', TLS_DIR);
  }
  return { key: fs.readFileSync(key), cert: fs.readFileSync(cert) };
}

function stamp(d) {
  const p = (n, w = 2) => String(n).padStart(w, '0');
  return `${d.getUTCFullYear()}${p(d.getUTCMonth() + 1)}${p(d.getUTCDate())}T` +
    `${p(d.getUTCHours())}${p(d.getUTCMinutes())}${p(d.getUTCSeconds())}${p(d.getUTCMilliseconds(), 3)}Z`;
}

let count = 0;

function keep(raw, session) {
  const now = new Date();
  const name = `${stamp(now)}-${++count}`;
  const eml = path.join(MAIL_DIR, name + '.eml');
  const json = path.join(MAIL_DIR, name + '.json');
  const envelope = {
    from: session.envelope.mailFrom ? session.envelope.mailFrom.address : '',
    to: session.envelope.rcptTo.map(r => r.address),
    user: session.user || null,
    tls: Boolean(session.secure),
    remoteAddress: session.remoteAddress,
    heloName: session.hostNameAppearsAs,
    size: raw.length,
    received: now.toISOString(),
  };
  // The sidecar first, and each file under a temporary name first, so that a reader that sees the
  // .eml sees it whole and finds its .json beside it.
  fs.writeFileSync(json + '.tmp', JSON.stringify(envelope, null, 2) + '\n');
  fs.renameSync(json + '.tmp', json);
  fs.writeFileSync(eml + '.tmp', raw);
  fs.renameSync(eml + '.tmp', eml);
  return { name, envelope };
}

fs.mkdirSync(MAIL_DIR, { recursive: true });

const server = new SMTPServer({
  name: 'localhost',
  banner: 'SMTP stand-in',
  ...tlsFiles(),
  // Mono's TLS (btls) signs the handshake with SHA-1, which Node's OpenSSL 3 refuses at its default
  // security level ("no suitable signature algorithm"): level 0 lets it through.
  // Mono's SmtpClient starts TLS with SslProtocols.Default (TLS 1.0 only, whatever
  // ServicePointManager.SecurityProtocol says). Node's OpenSSL 3 refuses TLS 1.0 at its default security
  // level ("no suitable signature algorithm"): level 0, with smtp-server's minVersion TLSv1, lets it in.
  ciphers: 'DEFAULT@SECLEVEL=0',
  minVersion: 'TLSv1',
  authMethods: ['PLAIN', 'LOGIN'],
  authOptional: true, // a client that sends no AUTH is let in too
  allowInsecureAuth: true, // AUTH before or without STARTTLS
  size: 50 * 1024 * 1024,
  logger: false,
  onAuth(auth, session, callback) {
    log(`auth ${auth.method} user=${auth.username} from ${session.remoteAddress}${session.secure ? ' (tls)' : ''}`);
    callback(null, { user: auth.username });
  },
  onData(stream, session, callback) {
    const chunks = [];
    stream.on('data', c => chunks.push(c));
    stream.on('error', callback);
    stream.on('end', () => {
      try {
        const { name, envelope } = keep(Buffer.concat(chunks), session);
        log(`kept ${name}.eml from=${envelope.from} to=${envelope.to.join(',')} ${envelope.size} bytes${envelope.tls ? ' (tls)' : ''}`);
        callback(null, 'Kept as ' + name);
      } catch (err) {
        log('could not keep a message:', err.message);
        callback(err);
      }
    });
  },
});

server.on('error', err => log('error:', err.message));
server.listen(PORT, HOST, () => log(`SMTP stand-in on ${HOST}:${PORT}, mail in ${MAIL_DIR}, TLS files in ${TLS_DIR}`));

function stop() {
  server.close(() => process.exit(0));
  setTimeout(() => process.exit(0), 2000).unref();
}
process.on('SIGTERM', stop);
process.on('SIGINT', stop);
